/*
 * Automates a browser session on the portal to fetch CFDI files and to submit CFDI download
 * searches. The two download methods join the configured base URL with a relative path and hand
 * off to validation helpers that do the actual download. GeneraSolicitudDescargaCFDI fills the
 * search form step by step, submits it, reads back the date range the page echoes and inspects the
 * results panel. Every method reads SatPlaywrightConf afresh through CommonUtils.GetConfig rather
 * than keeping it in shared state.
 */
using Microsoft.Playwright;
using System.Threading.Tasks;
using System.Web;
using SyvaTec.Common;
using SyvaTec.Utils;
using System;
using System.Text.Json.Nodes;
using System.Text.Json;
using IxreNex.Schemas;
using System.Xml.Serialization;


namespace SyvaTec.Web
{
    public partial class SATScrapService
    {



        /// <summary>
        /// Returns the session flag, limit flag and message exactly as ValidaDescargaXMLPlaywrigth
        /// reports them; any exception is rethrown unchanged.
        /// </summary>
        public async Task<(bool sesion, bool limit, string Mensaje)> DescargaXMLPlaywrigth(IPage page, string urlDescarga, string filename)
        {
            try
            {
                SyvaTec.Common.SatPlaywrightConf _playwrigthConfig = SyvaTec.Utils.CommonUtils.GetConfig<SyvaTec.Common.SatPlaywrightConf>();
                // Plain concatenation with no separator added, so urlDescarga must already start
                // the way the base URL expects to be continued.
                var urlBase = $"{_playwrigthConfig.UrlBase}{urlDescarga}";
                var _dataValidation = await ValidaDescargaXMLPlaywrigth(page, urlBase, filename);

                return (_dataValidation.sesion == true ? true : false, _dataValidation.limit, _dataValidation.Mensaje);

            }
            catch (Exception ex)
            {				
                throw;
            }
        }
        /// <summary>
        /// Same flow as the XML download, but its helper reports no message, so only the session
        /// and limit flags are returned.
        /// </summary>
        public async Task<(bool sesion, bool limit)> DescargaPDFPlaywrigth(IPage page, string urlDescarga, string filename)
        {
            try
            {
                SyvaTec.Common.SatPlaywrightConf _playwrigthConfig = SyvaTec.Utils.CommonUtils.GetConfig<SyvaTec.Common.SatPlaywrightConf>();
                var urlBase = $"{_playwrigthConfig.UrlBase}{urlDescarga}";
                var _dataValidation = await ValidaDescargaPDFPlaywrigth(page, urlBase, filename);

                return (_dataValidation.sesion == true ? true : false, _dataValidation.limit);

            }
            catch (Exception ex)
            {               
                throw;

            }
        }

        /// <summary>
        /// The clicks run in page order: request type, then date mode, then the two date fields,
        /// then submit, with mouse moves between groups.
        /// </summary>
        public async Task<bool> GeneraSolicitudDescargaCFDI(IPage page, DateTime fromDate, DateTime toDate, bool onlyCancelledItems)
        {
            try
            {
                SyvaTec.Common.SatPlaywrightConf _playwrigthConfig = SyvaTec.Utils.CommonUtils.GetConfig<SyvaTec.Common.SatPlaywrightConf>();

                await MoveMouseAsync(page);

                var selectorSelectTypeRequest = page.Locator("#ctl00_MainContent_RdoTipoSolicitud");
                await WaitForSelectorAsync(selectorSelectTypeRequest);
                await selectorSelectTypeRequest.ClickAsync();

                // The flag picks the suffix of the radio label's id, so true targets the
                // cancelled-CFDI option and false the plain CFDI option.
                var requestType = onlyCancelledItems ? "CFDI_Cancelados" : "CFDI";
                var requestTypeSelector = page.Locator($"label[for='ctl00_MainContent_RdoTipoSolicitud_{requestType}']");
                await WaitForSelectorAsync(requestTypeSelector);
                await requestTypeSelector.ClickAsync();

                var selectRgFechaRecibidaLocator = page.Locator("#ctl00_MainContent_RdoFechas");
                await WaitForSelectorAsync(selectRgFechaRecibidaLocator);
                await selectRgFechaRecibidaLocator.ClickAsync();

                var labelRgFechaRecibidaLocator = page.Locator("#ctl00_MainContent_RdoFechas_1");
                await WaitForSelectorAsync(labelRgFechaRecibidaLocator);
                await labelRgFechaRecibidaLocator.ClickAsync();

                await MoveMouseAsync(page);

                var selectFromDateLocator = page.Locator("#ctl00_MainContent_CldFechaInicial2_Calendario_text");
                await WaitForSelectorAsync(selectFromDateLocator);
                await selectFromDateLocator.WaitForAsync();
                // In a .NET custom format the "/" and ":" are replaced by the current culture's
                // date and time separators.
                await selectFromDateLocator.FillAsync($"{fromDate:dd/MM/yyyy HH:mm:ss}");

                var selectToDateLocator = page.Locator("#ctl00_MainContent_CldFechaFinal2_Calendario_text");
                await WaitForSelectorAsync(selectToDateLocator);
                await selectToDateLocator.WaitForAsync();
                await selectToDateLocator.FillAsync($"{toDate:dd/MM/yyyy HH:mm:ss}");

                var submitButtonLocator = page.Locator("#ctl00_MainContent_BtnBusqueda");
                await WaitForSelectorAsync(submitButtonLocator);
                await submitButtonLocator.ClickAsync();

                await MoveMouseAsync(page);     

                //Obtenemos el rango de fechas que procesamos
                var selectFDescargaLocator = page.Locator("#ctl00_MainContent_Label3");
                await WaitForSelectorAsync(selectFDescargaLocator);
                await selectFDescargaLocator.WaitForAsync();
                string strFDesc = await selectFDescargaLocator.TextContentAsync();
                // For a label of the form "(De X a Y)", removing "(De", every lowercase "a" and
                // ")" and then trimming leaves X and Y separated by two spaces. Splitting on that
                // double space gives X at index 0 and Y at index 1.
                var dateArray = strFDesc?.Replace("(De", "").Replace("a", "").Replace(")", "").Trim().Split(new[] { "  " }, StringSplitOptions.None);

                int[] dateFrom = SyvaTec.Utils.CommonUtils.OrderDateDDMMYYYY(dateArray?[0].Trim());
                // If the split gives fewer than two parts, indexing [1] throws, and the catch
                // below wraps that error.
                int[] dateTo = SyvaTec.Utils.CommonUtils.OrderDateDDMMYYYY(dateArray?[1].Trim());

                // Espera a que la tabla esté presente en la página
                await page.WaitForSelectorAsync("#ctl00_MainContent_PnlResultados");

                var totalFilasLocator = page.Locator("#ctl00_MainContent_PnlResultados tbody tr:visible");
                bool readedResp = false;
                await WaitForSelectorAsync(totalFilasLocator);
                await totalFilasLocator.WaitForAsync();
                int totalFilas = await totalFilasLocator.CountAsync();

                // The "no information" check only runs when that text is shown on the page.
                var labelMessageLocator = page.Locator("text=No se encontró información.");
                // IsVisibleAsync on First checks visibility at this moment without waiting, so the
                // whole block is skipped when the text is absent.
                if (await labelMessageLocator.First.IsVisibleAsync())
                {
                    await WaitForSelectorAsync(labelMessageLocator);
                    await labelMessageLocator.WaitForAsync(new LocatorWaitForOptions { State = WaitForSelectorState.Visible });

                    // Verificar si el elemento está visible
                    bool isVisible = await labelMessageLocator.IsVisibleAsync();
                    if (isVisible) {
                        string labelMessage = await labelMessageLocator.TextContentAsync() ?? string.Empty;
                        if (labelMessage.Contains("No se encontró información.")) {
                            // This is thrown inside the try, so the catch converts it into a plain
                            // Exception whose message contains this text after the prefix.
                            throw new CustomException("Nombre del proveedor no válido o no hay registros encontrados.");
                        }
                    }
                }

                // Reaching this line means no empty-result message was found; the value returned
                // is false, since readedResp is never reassigned.
                return readedResp;
            }
            catch (Exception ex)
            {
                // Every failure, including the CustomException above, reaches callers as a base
                // Exception carrying only the prefixed message.
                throw new Exception($"Error al generar solicitud {ex.Message}");
                 
            }
        }
    }
}
