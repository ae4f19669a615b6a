/*
 * Loads companies and one company's completed downloads through the context's proxies, turns them
 * into JSON and pushes them to the frontend under named messages. Each public method wraps its
 * work in a try/catch that hands any exception to ExceptionManager, so a failure stops any later
 * sends and the frontend gets nothing further. The favorite, enable and delete actions call the
 * proxy first and then rebuild and resend the whole company list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using IxreNex.Common;
using IxreNex.Models.Storage.Data;
using IxreNex.Models.Storage.Descargas;


namespace IxreNex.WF.Services
{
    /// <summary>
    /// Servicio que maneja la carga y gestión de datos de empresas
    /// </summary>
    public partial class CompanyDataService
    {
        /// <summary>
        /// Shared by every method; it supplies the proxies and the channel to the frontend.
        /// </summary>
        private readonly IMainFormContext _context;

        public CompanyDataService(IMainFormContext context)
        {
            _context = context;
        }

        #region Métodos Nuevos

        public async Task LoadCompanyListAsync()
        {
            try
            {
                var companies = await _context.CompanyProxy.GetAllCompanies();

                // A null result still sends an empty JSON array, so the frontend list is cleared
                // instead of keeping stale rows.
                if (companies == null)
                {
                    await _context.SendToFrontendAsync("loadCompanyList", "[]");
                    return;
                }

                // Descending on a bool puts favorites (true) before the rest; ties are then sorted
                // by RFC ascending. Null text fields become empty strings so the frontend never
                // receives null for them.
                var formattedCompanies = companies.OrderByDescending(c => c.EsFavorita).ThenBy(c => c.RFC).Select(c => new
                {
                    id = c.Id,
                    guid = c.CompanyGuid.ToString(),
                    rfc = c.RFC ?? "",
                    nombreFiscal = c.Nombre ?? "",
                    dslId = c.DSLID?.ToString() ?? "",
                    isActive = c.EsActiva,
                    isFavorite = c.EsFavorita,
                    hasFiel = c.TieneFIEL,
                    fielStatus = GetFielStatusText(c),
                    fielClass = CompanyDataService.GetFielStatusClass(c),
                    lastDownload = c.FechaUltimaDescarga?.ToString("dd/MM/yyyy") ?? "",
                    lastMessageStatus = c.UltimoMensajeEstatus ?? "Sin solicitudes"
                }).ToList();

                // Formatting.None keeps the payload compact, without indentation or line breaks.
                var jsonCompanies = JsonConvert.SerializeObject(formattedCompanies, Formatting.None);
                await _context.SendToFrontendAsync("loadCompanyList", jsonCompanies);
            }
            catch (Exception ex)
            {
                ExceptionManager.ManageException(ex, nameof(LoadCompanyListAsync), "");
            }
        }

        /// <summary>
        /// Returns "Sin FIEL" when there is no FIEL, "Por Validar" when no status is stored,
        /// otherwise the stored status with any HTML markup reduced to plain text.
        /// </summary>
        private static string GetFielStatusText(CompaniesData c)
        {
            if (!c.TieneFIEL) return "Sin FIEL";

            if (string.IsNullOrWhiteSpace(c.UltimoEstatusFiel)) return "Por Validar";

            var status = c.UltimoEstatusFiel;

            // ✅ Limpiar etiquetas HTML: "Estatus: Valida&nbsp;&nbsp;</span> <span>Vencimiento: 29/12/2027"
            if (status.Contains("<"))
            {
                // Extraer texto visible entre HTML
                var lastGt = status.LastIndexOf('>');
                // When no '>' is found (lastGt is -1) or it sits at index 0, the search for '<'
                // starts from the beginning.
                var nextLt = status.IndexOf('<', lastGt > 0 ? lastGt : 0);
                // The substring path is used only when a '<' follows the last '>'; otherwise every
                // tag is stripped by the regex. For "<b>Valida</b>" no '<' comes after the final
                // '>', so the regex path returns "Valida".
                if (lastGt > 0 && nextLt > lastGt)
                    status = status.Substring(lastGt + 1, nextLt - lastGt - 1).Trim();
                else
                    status = System.Text.RegularExpressions.Regex.Replace(status, "<[^>]+>", "").Trim();
            }

            return status;
        }


        public async Task ReloadCompanyListAsync()
        {
            await LoadCompanyListAsync();
        }

        /// <summary>
        /// The proxy flips the stored flag, and the list is then reloaded so the new order and flag
        /// reach the frontend.
        /// </summary>
        public async Task ToggleFavoriteAsync(Guid companyGuid)
        {
            try
            {
                await _context.CompanyProxy.ToggleCompanyFavoriteStatus(companyGuid);
                await LoadCompanyListAsync();
            }
            catch (Exception exception)
            {
                ExceptionManager.ManageException(exception, nameof(ToggleFavoriteAsync), "");
            }
        }

        public async Task ToggleEnableAsync(Guid companyGuid)
        {
            try
            {
                await _context.CompanyProxy.ToggleCompanyEnable(companyGuid);
                await LoadCompanyListAsync();

            }
            catch (Exception ex)
            {
                ExceptionManager.ManageException(ex, nameof(ToggleEnableAsync), "");
            }
        }
        public async Task DeleteCompanyAsync(Guid companyGuid, string value)
        {
            try
            {
                // The value argument is a JSON string that is deserialized into the action data
                // passed along with the delete request.
                var data = JsonConvert.DeserializeObject<CompanyActionData>(value);

                var company = await _context.CompanyProxy.ToggleCompanyDelete(companyGuid, data);
                await LoadCompanyListAsync();

            }
            catch (Exception ex)
            {
                ExceptionManager.ManageException(ex, nameof(DeleteCompanyAsync), "");
            }
        }
        public async Task SelectCompanyAsync(Guid companyGuid)
        {
            try
            {
                var companySelected = await _context.CompanyProxy
                                             .LLamarSelectCompany(companyGuid);

                // Both the company lookup and the downloads are keyed by IdEquipo from the
                // selection result, so the selection call must succeed first.
                var companiesData = await _context.CompanyProxy.TraerCompanyPorId(companySelected.IdEquipo);
                var downloadsComlete = await _context.DownloadReqProxy.GetDownloadsComplete(companySelected.IdEquipo);
                var downloadPackages = await _context.DownloadReqProxy
                            .GetDownloadPackages(companyGuid.ToString(), companySelected.IdEquipo);

                // Grouping first makes each DownloadGuid key unique, so ToDictionary cannot fail
                // on duplicate keys.
                var packagesByDownload = downloadPackages
                    .GroupBy(p => p.DownloadGuid)
                    .ToDictionary(g => g.Key, g => g.ToList());

                var tableManager = new DownloadRequestTableManager();
                var tableData = new List<Models.Connect.TableRowData>();
                string companyRFC = companiesData.RFC;

                foreach (var downloadData in downloadsComlete)
                {
                    // Downloads with no packages get an empty list; packages are ordered so those
                    // with the most completed documents come first.
                    var packegeFound = packagesByDownload.ContainsKey(downloadData.DownloadGuid)
                        ? packagesByDownload[downloadData.DownloadGuid].OrderByDescending(x => x.DocumentosCompletados).ToList()
                        : new List<DownloadReqPackage>();

                    foreach (var rowData in tableManager.GetTableRowData(downloadData, packegeFound, companyRFC))
                    {
                        tableData.Add(rowData);
                    }
                }

                // The downloads table is sent before the selected company, so the frontend
                // receives both messages in that order.
                var jsonData = JsonConvert.SerializeObject(tableData);
                await _context.SendToFrontendAsync("loadDownloadsComplete", jsonData);


                var jsonCompany = JsonConvert.SerializeObject(companySelected);
                await _context.SendToFrontendAsync("handleCompanySelected", jsonCompany);

                // ✅ ACTUALIZAR WEBSOCKET CON LA EMPRESA SELECCIONADA
                if (_context is XmlServices logServices)
                {
                    // Actualizar WebSocket
                    logServices.UpdateWebSocketCompanyFilter(companySelected.Pointer, companySelected.name);
                }
            }
            catch (Exception ex)
            {
                ExceptionManager.ManageException(ex, nameof(SelectCompanyAsync), "");
            }
        }


        #endregion

    }
}
