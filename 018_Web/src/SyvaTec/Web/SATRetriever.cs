/*
 * Drives an embedded WinForms browser through a web portal's invoice search form, reads the result
 * table with HtmlAgilityPack and returns the found records as Document objects, one per UUID.
 * Retrieve searches a year, month or day one calendar day at a time, and RetrieveIssued searches
 * one start-to-end range. Both load a fresh page for each query, fill its fields by element ids
 * taken from the static configuration, click search and poll validateNodes until rows or a visible
 * no-results panel appear. When a result page holds 500 or more rows, the end of the time window
 * is pulled back by half its span and the query is repeated, so a window is read only when it has
 * fewer rows or is at most one second wide. The static row readers ReadDocumentsAll and
 * ReadDocumentsAllIssued share the static configuration and documents list with every instance.
 * Progress, errors and timeouts reach callers through events, and the query methods return null
 * after a timeout or a reported error.
 */
using DSLCommon;
using HtmlAgilityPack;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Forms;
using SyvaTec.Common;
using HtmlDocument = HtmlAgilityPack.HtmlDocument;

namespace SyvaTec.Web
{
    public partial class SATRetriever
    {
        #region Propiedades y Métodos de Instancia
        /// <summary>
        /// Set by RaiseDownloadErrorEvent to the message of the most recent download error.
        /// </summary>
        private string error            = "";
        /// <summary>
        /// Replaced in the constructor by the conexionSAT setting. The wait loops compare it with a
        /// count of polls, not with elapsed time: with a 500 ms delay a value of 300 ends the wait
        /// after 302 polls, about 151 s.
        /// </summary>
        private int timeoutSeconds      = 300; //Tiempo en segundos para que se caduque la sesión
        private SATLogin satLogin       = null;
        private ADDManager addManager   = null;
        /// <summary>
        /// downloadItems and downloadedItems are sent as the two counts of the CreateAdvanceArgs
        /// raised with OnItemDownloaded.
        /// </summary>
        private int downloadItems       = 0;
        private int downloadedItems     = 0;
        private int downloadedItemsValidos = -1;
        private int downloadedItemsCancelados = 0;
        private List<Document> urlsUpload;
        /// <summary>
        /// Static, so one configuration serves every instance and the static row readers; each
        /// constructor overwrites its configuration list, so the settings of the most recently
        /// built retriever apply to all of them.
        /// </summary>
        public static CatalogsAndConfig configuration = new CatalogsAndConfig();
        /// <summary>
        /// Static result buffer shared by all instances; each query method replaces it with a new
        /// list at its start and appends the rows of each window it reads.
        /// </summary>
        private static List<Document> documents = new List<Document>();
        public int NumberOfAttemptsToDownload = 0;
        /// <summary>Colocar en "true" si se requiere que las descargas se comiencen desde los ultimos registro y de manera ascendente hasta los primeros; 
        /// Colocar en "false" si se requiere que las descargas se comiencen desde los primeros registros y de manera descendente hasta los últimos</summary>
        private bool topDownloadItems = true;
        /// <summary>
        /// Raised with a CreateAdvanceArgs carrying downloadedItems and downloadItems, although the
        /// delegate declares plain EventArgs.
        /// </summary>
        public event ItemDownloadHandler OnItemDownloaded;

        public event DownloadCompleteHandler OnDownloadComplete;

        public event DownloadErrorHandler OnDownLoadError;

        public event ImportErrorHandler OnImportError;

        public event ImportReportProgressHandler OnImportProgress;

        public event ImportCompleteHandler OnImportComplete;

        /// <summary>
        /// Raised when a page wait runs past timeoutSeconds polls; the query method then returns
        /// null.
        /// </summary>
        public event SesionCaducedHandler OnSessionCaduced;

        public delegate void ItemDownloadHandler(object sender, EventArgs args);

        public delegate void DownloadCompleteHandler(object sender, EventArgs args);

        public delegate void DownloadErrorHandler(object sender, DownloadErrorEventArgs args);

        public delegate void ImportErrorHandler(object sender, ImportErrorArgs args);

        public delegate void ImportReportProgressHandler(object sender, ADDManager.ProgressEventArgs args);

        public delegate void ImportCompleteHandler(object sender, ImportCompleteEventArgs args);

        public delegate void SesionCaducedHandler(object sender, EventArgs args);

        /// <summary>
        /// Carries search progress either as a value out of 100 or as a value out of 20, depending
        /// on which branch of the window search raised it.
        /// </summary>
        public event CreateAdvanceHandler OnCreateAdvance;

        public delegate void CreateAdvanceHandler(object sender, CreateAdvanceArgs args);

        public event AdvanceHandler OnAdvance;

        public delegate void AdvanceHandler(object sender, AdvanceArgs args);

        public class ImportErrorArgs : EventArgs
        {
            public string Message { get; set; }

            public ImportErrorArgs(string message)
            {
                this.Message = message;
            }
        }

        public class DownloadErrorEventArgs : EventArgs
        {
            public string Message { get; set; }

            public DownloadErrorEventArgs(string message)
            {
                this.Message = message;
            }
        }

        public class DownloadItemArgs : EventArgs
        {
            public string UUID;

            public DownloadItemArgs(string uuid)
            {
                this.UUID = uuid;
            }
        }

        public class ImportCompleteEventArgs : EventArgs
        {
            public List<string> UnloadedDocuments;

            public ImportCompleteEventArgs(List<string> unloadedDocuments)
            {
                this.UnloadedDocuments = unloadedDocuments;
            }
        }

        /// <summary>
        /// Wires ADDManager progress to OnImportProgress, stores the configuration in the shared
        /// static and builds the SATLogin that the page waits use. A conexionSAT value that cannot
        /// be converted throws out of the constructor, because only the attempts setting below sits
        /// inside the try.
        /// </summary>
        public SATRetriever(List<Configuration> config)
        {
            urlsUpload = new List<Document>();
            addManager = new ADDManager();
            addManager.OnImportProgress += ImportProgressHandler;
            configuration.configuration = config;
            satLogin = new SATLogin(config);

            timeoutSeconds = Convert.ToInt32(configuration.getSingleValueFromConfig("conexionSAT"));

            try
            {
                // A missing key makes ToString throw on null and a non-numeric value makes Convert
                // throw; both land in the catch and give 2. Only the upper bound is checked, so 3
                // is kept, 7 becomes 2, and zero or negative values are kept.
                NumberOfAttemptsToDownload = Convert.ToInt32(ConfigurationSettings.AppSettings["NumberOfAttemptsToDownload"].ToString());

                if (NumberOfAttemptsToDownload > 5)
                    throw new Exception();
            }
            catch (Exception e)
            {
                NumberOfAttemptsToDownload = 2; //Si hubo un error en el archivo de configuracion se establecera veces por default
            }
        }

        /// <summary>
        /// Returns the live urlsUpload list, not a copy, so callers see later changes to it.
        /// </summary>
        public List<Document> getItemsProcessed()
        {
            return urlsUpload;
        }

        /// <summary>
        /// Forwards ADDManager progress to OnImportProgress with this retriever as sender and the
        /// same args object.
        /// </summary>
        private void ImportProgressHandler(object sender, ADDManager.ProgressEventArgs args)
        {
            if (OnImportProgress != null)
            {
                OnImportProgress(this, args);
            }
        }

        private void RaiseItemDownloadedEvent()
        {
            if (OnItemDownloaded != null)
            {
                OnItemDownloaded(this, new CreateAdvanceArgs(downloadedItems, downloadItems));
            }
        }

        /// <summary>
        /// Records the message in error before raising, so the field holds it even when nobody
        /// subscribes.
        /// </summary>
        private void RaiseDownloadErrorEvent(string message)
        {
            error = message;
            if (OnDownLoadError != null)
            {
                OnDownLoadError(this, new DownloadErrorEventArgs(message));
            }
        }

        private void RaiseDownloadCompleteEvent()
        {
            if (OnDownloadComplete != null)
            {
                OnDownloadComplete(this, new EventArgs());
            }
        }

        private void RaiseImportErrorEvent(string Message)
        {
            if (OnImportError != null)
            {
                OnImportError(this, new ImportErrorArgs(Message));
            }
        }

        private void RaiseImportCompleteEvent(List<string> unloadedDocuments)
        {
            if (OnImportComplete != null)
            {
                OnImportComplete(this, new ImportCompleteEventArgs(unloadedDocuments));
            }
        }

        private void RaiseSessionCaducedEvent()
        {
            if (OnSessionCaduced != null)
            {
                // Passes null instead of an EventArgs instance, so handlers must not dereference
                // args.
                OnSessionCaduced(this, null);
            }
        }
        private void RaiseDownloadCreateAdvanceEvent(int initial, int total)
        {
            if (OnCreateAdvance != null)
                OnCreateAdvance(this, new CreateAdvanceArgs(initial, total));
        }

        private void RaiseDownloadAdvanceEvent(int advance)
        {
            if (OnAdvance != null)
                OnAdvance(this, new AdvanceArgs(advance));
        }

        /// <summary>
        /// Entry point for the QueryParameter search: awaits the day-by-day walk and returns its
        /// list deduplicated by UUID, or null after a timeout or a reported error, since failures
        /// arrive as events and not as exceptions.
        /// </summary>
        public async Task<List<Document>> Retrieve(QueryParameter parameters, string directory)
        {
            return await executeTask(parameters, directory);
        }

        /// <summary>
        /// Entry point for the range search, with the same null-on-failure behaviour as Retrieve
        /// except for bad start or end values, which throw.
        /// </summary>
        public async Task<List<Document>> RetrieveIssued(QueryParameterIssued parameters, string directory)
        {
            return await RetrieveIssuedTask(parameters, directory);
        }
        /// <summary>
        /// Clears the shared buffer and passes every parameter as text; only Day is padded to two
        /// digits, and the time window is fixed to the whole day from 00:00:00 to 23:59:59.
        /// </summary>
        private async Task<List<Document>> executeTask(QueryParameter parameters, string directory)
        {
            documents.Clear();
            return await createParamsToQuery(directory, parameters.Year.ToString(), parameters.Month.ToString(), parameters.Day.ToString("00"), parameters.State.ToString(), parameters.Type.ToString(), parameters.Issuer.ToString(), 0, 0, 0,23, 59, 59, parameters.ForzarDescargaPorDia);
        }
        /// <summary>
        /// Start and end days are padded to two digits while months are not; times run from
        /// 00:00:00 on the first day to 23:59:59 on the last.
        /// </summary>
        private async Task<List<Document>> RetrieveIssuedTask(QueryParameterIssued parameters, string directory)
        {
            documents.Clear();
            return await createParamsToQueryIssued(directory, parameters.YearInitial.ToString(), parameters.MonthInitial.ToString(), parameters.DayInitial.ToString("00"), parameters.YearEnd.ToString(), parameters.MonthEnd.ToString(), parameters.DayEnd.ToString("00"), parameters.State.ToString(), parameters.Receipt.ToString(), parameters.Complement.ToString(),0,0,0, 23,59,59, parameters.ForzarDescargaPorDia);

        }
               
        /// <summary>
        /// A Month of 0 means every month of Year and a Day of 0 means every day of each month;
        /// each calendar day is searched on its own, starting with its whole HourI to HourE window.
        /// Inside a day the do-loop shrinks or advances the window until its start passes the day's
        /// end, so a day's rows arrive as consecutive windows. A whole year therefore costs at
        /// least one page load per day, 365 or 366 in all.
        /// </summary>
        private async Task<List<Document>> createParamsToQuery(string directory, string Year, string Month, string Day, string State, string Type, string Issuer, int HourI = 0, int MinI = 0, int SecI = 0, int HourE = 23, int MinE = 59, int SecE = 59, bool aForzarDescargaPorDia = false)
        {
            // A fresh list, so records from an earlier query are not returned.
            documents = new List<Document>();
            // Created only so the first pass has a control to stop and dispose; every pass
            // replaces it.
            WebBrowser webBrowserContent = new WebBrowser();
            try
            {
                int nMonthI, nMonthF;
                int nDayI, nDayF;
                
                // A non-numeric Month or Day throws here and is reported through OnDownLoadError
                // by the catch below.
                nMonthI = Convert.ToInt32(Month);
                nMonthF = nMonthI;

                if (nMonthI == 0)
                {
                    nMonthI = 1;
                    nMonthF = 12;
                }

                // These first bounds span the whole request only to size total for progress; the
                // day loop reassigns both. Month 0 and Day 0 give the first second of 1 January
                // through 23:59:59 on 31 December.
                DateTime smallest = new DateTime(Convert.ToInt32(Year), (Convert.ToInt32(Month) == 0) ? 1 : nMonthI, (Convert.ToInt32(Day) == 0) ? 1 : Convert.ToInt32(Day), HourI, MinI, SecI), biggest = new DateTime(Convert.ToInt32(Year), (Convert.ToInt32(Month) == 0) ? 12 : nMonthI, (Convert.ToInt32(Day) == 0) ? DateTime.DaysInMonth(Convert.ToInt32(Year), Convert.ToInt32(nMonthF)) : Convert.ToInt32(Day), HourE, MinE,SecE);
                long total = (biggest.Ticks - smallest.Ticks);
                // Start of the whole request, kept as the zero point of the progress figures.
                DateTime dFechaIniTmp = smallest;
                for (; nMonthI <= nMonthF; nMonthI++)
                {
                    nDayI = Convert.ToInt32(Day);
                    nDayF = nDayI;

                    if (nDayI == 0)
                    {
                        nDayI = 1;
                        // Number of days in the visited month, e.g. 29 for February of a leap
                        // year.
                        nDayF = DateTime.DaysInMonth(Convert.ToInt32(Year), Convert.ToInt32(nMonthI));
                    }

                    for (int day = nDayI; day <= nDayF; day++)
                    {
                        // With the 23:59:59 end that the callers pass, finishing a day leaves
                        // HourI, MinI and SecI at 00:00:00, so each later day also starts at
                        // midnight.
                        smallest = new DateTime(Convert.ToInt32(Year), Convert.ToInt32(nMonthI), Convert.ToInt32(day), HourI, MinI, SecI);
                        biggest = new DateTime(Convert.ToInt32(Year), Convert.ToInt32(nMonthI), Convert.ToInt32(day), HourE, MinE, SecE);
                        // auxLimite keeps the day's end; biggest is pulled back when a window is
                        // too full and restored from auxLimite once a window is read.
                        DateTime auxLimite = biggest;
                        do
                        {
                            #region intento busqueda con TimeOut por cambio SAT 16/01/2024
                            int seg = 0;
                            //Limpiiar el DOM
                            webBrowserContent.Stop();
                            webBrowserContent.Dispose();
                            webBrowserContent = null;
                            // A new control for each pass means each window query starts from a
                            // fresh load of urlConsulta, with no state left from the previous
                            // query's page.
                            webBrowserContent = new WebBrowser();
                            webBrowserContent.Navigate(configuration.getSingleValueFromConfig("urlConsulta"));
                            seg = 0;
                            // Polls until SATLogin reports the page ready for the botonFechas
                            // element; passing timeoutSeconds polls raises OnSessionCaduced and
                            // returns null, and the finally still disposes the control.
                            while (!satLogin.validateBrowser(configuration.getSingleValueFromConfig("botonFechas"), webBrowserContent))
                            {
                                await Task.Delay(500);
                                if (seg > timeoutSeconds)
                                {
                                    RaiseSessionCaducedEvent();
                                    return null;
                                }
                                seg++;
                            }
                            
                            // Clicks the date-mode button and runs the configured scriptFechas,
                            // then spins Application.DoEvents so the control can process window
                            // messages until ReadyState reaches Complete; this loop has no poll
                            // limit.
                            webBrowserContent.Document.GetElementById(configuration.getSingleValueFromConfig("botonFechas")).InvokeMember("click");
                            webBrowserContent.Document.InvokeScript(configuration.getSingleValueFromConfig("scriptFechas"));

                            while (webBrowserContent.ReadyState != WebBrowserReadyState.Complete)
                            {
                                Application.DoEvents();
                            }

                            seg = 0;

                            // The date area is polled once per second under the same
                            // timeoutSeconds count.
                            while (!checkifZoneDateIsEnabled(webBrowserContent))
                            {
                                await Task.Delay(1000);
                                if (seg > timeoutSeconds)
                                {
                                    RaiseSessionCaducedEvent();
                                    return null;
                                }
                                seg++;
                            }

                            // The date button is clicked a second time once the date area answers,
                            // and a one-second pause follows before the fields are written.
                            webBrowserContent.Document.GetElementById(configuration.getSingleValueFromConfig("botonFechas")).InvokeMember("CLICK");
                            await Task.Delay(1000);

                            // Each field is found by an id from the configuration; if the element
                            // is absent, GetElementById returns null, the call throws and the
                            // catch ends the whole search. Day is written with two digits, e.g.
                            // 05, and the Issuer argument goes into the TxtRfcReceptor field.
                            webBrowserContent.Document.GetElementById(configuration.getSingleValueFromConfig("DdlAnioVar")).SetAttribute("value", Year.ToString());
                            webBrowserContent.Document.GetElementById(configuration.getSingleValueFromConfig("DdlMes")).SetAttribute("value", nMonthI.ToString());
                            webBrowserContent.Document.GetElementById(configuration.getSingleValueFromConfig("DdlDia")).SetAttribute("value", day.ToString("00"));
                            webBrowserContent.Document.GetElementById(configuration.getSingleValueFromConfig("DdlEstadoComprobante")).SetAttribute("value", State);
                            webBrowserContent.Document.GetElementById(configuration.getSingleValueFromConfig("ddlComplementos")).SetAttribute("value", Type);
                            webBrowserContent.Document.GetElementById(configuration.getSingleValueFromConfig("TxtRfcReceptor")).SetAttribute("value", Issuer);
                            // Window bounds are written as plain numbers without padding, e.g.
                            // hour 9 as 9.
                            webBrowserContent.Document.GetElementById(configuration.getSingleValueFromConfig("DdlHora")).SetAttribute("value", HourI.ToString());
                            webBrowserContent.Document.GetElementById(configuration.getSingleValueFromConfig("DdlMinuto")).SetAttribute("value", MinI.ToString());
                            webBrowserContent.Document.GetElementById(configuration.getSingleValueFromConfig("DdlSegundo")).SetAttribute("value", SecI.ToString());
                            webBrowserContent.Document.GetElementById(configuration.getSingleValueFromConfig("DdlHoraFin")).SetAttribute("value", HourE.ToString());
                            webBrowserContent.Document.GetElementById(configuration.getSingleValueFromConfig("DdlMinutoFin")).SetAttribute("value", MinE.ToString());
                            webBrowserContent.Document.GetElementById(configuration.getSingleValueFromConfig("DdlSegundoFin")).SetAttribute("value", SecE.ToString());
                            // After search is clicked, validateNodes is polled every 500 ms until
                            // rows or a visible no-results panel show, under the same timeout
                            // rule.
                            webBrowserContent.Document.GetElementById(configuration.getSingleValueFromConfig("botonBuscar")).InvokeMember("click");
                            seg = 0;
                            while (!validateNodes(webBrowserContent))
                            {
                                await Task.Delay(500);
                                if (seg > timeoutSeconds)
                                {
                                    RaiseSessionCaducedEvent();
                                    return null;
                                }
                                seg++;
                            }

                            #endregion

                            // Only the configured Paginas element is parsed, so rows elsewhere on
                            // the page are ignored.
                            HtmlDocument doc = new HtmlDocument();
                            string html = webBrowserContent.Document.GetElementById(configuration.getSingleValueFromConfig("Paginas")).OuterHtml;
                            doc.LoadHtml(html);

                            // SelectNodes returns null when nothing matches; that empty-result
                            // case is handled in the last branch below.
                            HtmlNodeCollection divs = doc.DocumentNode.SelectNodes(configuration.getSingleValueFromConfig("divPaginas"));
                            if (divs != null)
                            {
                                // A page of 500 or more rows is not read unless the window is
                                // already one second wide or less; otherwise only the end moves
                                // back and the same start is queried again.
                                if (divs.Count >= 500)
                                {
                                    TimeSpan ts = biggest.Subtract(smallest);
                                    // Example: a window from 00:00:00 to 23:59:59 spans 86399 s,
                                    // so half is 43199.5 s and the new end is 11:59:59.5, written
                                    // to the form as 11:59:59.
                                    double diff_te_hours = ts.TotalHours / 2, diff_te_seconds = ts.TotalSeconds;

                                    // A window of one second or less cannot be halved further, so
                                    // its rows are read as they are, the start moves on by one
                                    // second and the end goes back to the day's end.
                                    if (diff_te_seconds <= 1)
                                    {
                                        documents.AddRange(ReadDocumentsAll(html, directory));
                                        smallest = smallest.AddSeconds(1);
                                        Year = smallest.Year.ToString();
                                        Month = smallest.Month.ToString("00");
                                        HourI = smallest.Hour;
                                        MinI = smallest.Minute;
                                        SecI = smallest.Second;

                                        biggest = auxLimite;
                                        HourE = biggest.Hour;
                                        MinE = biggest.Minute;
                                        SecE = biggest.Second;

                                        // Integer tick arithmetic truncates before the cast; a
                                        // start halfway through the whole request reports 50 of
                                        // 100.
                                        double progress = ((smallest.Ticks - dFechaIniTmp.Ticks) * 100 / total);
                                        RaiseDownloadCreateAdvanceEvent((int)progress, 100);
                                    }
                                    else
                                    {
                                        // smallest is left unchanged, so the next pass repeats the
                                        // query from the same start over half the span.
                                        biggest = biggest.AddHours(-diff_te_hours);
                                        HourE = biggest.Hour;
                                        MinE = biggest.Minute;
                                        SecE = biggest.Second;
                                    }
                                }
                                else
                                {
                                    // With fewer than 500 rows the whole window is read, and the
                                    // next window runs from one second after its end to the day's
                                    // end. Example: after reading up to 11:59:59.5, the next query
                                    // starts at 12:00:00.
                                    documents.AddRange(ReadDocumentsAll(html, directory));
                                    smallest = biggest.AddSeconds(1);
                                    Year = smallest.Year.ToString();
                                    Month = smallest.Month.ToString("00");
                                    HourI = smallest.Hour;
                                    MinI = smallest.Minute;
                                    SecI = smallest.Second;

                                    biggest = auxLimite;
                                    HourE = biggest.Hour;
                                    MinE = biggest.Minute;
                                    SecE = biggest.Second;

                                    // This branch reports on a scale of 20 instead of 100; halfway
                                    // through the request gives 10 of 20.
                                    double progress = ((smallest.Ticks - dFechaIniTmp.Ticks) * 20 / total);
                                    RaiseDownloadCreateAdvanceEvent((int)progress, 20);
                                }
                            }
                            else
                            {
                                // No rows: nothing is read, and the next window starts one second
                                // after this one's end.
                                smallest = biggest.AddSeconds(1);
                                Year = smallest.Year.ToString();
                                Month = smallest.Month.ToString("00");
                                HourI = smallest.Hour;
                                MinI = smallest.Minute;
                                SecI = smallest.Second;

                                biggest = auxLimite;
                                HourE = biggest.Hour;
                                MinE = biggest.Minute;
                                SecE = biggest.Second;
                            }
                            doc = null;
                            html = null;
                            divs = null;
                        } while (smallest.CompareTo(auxLimite) < 0);
                    }
                }

                // Keeps the first record added for each UUID. A cancelled row that also has a
                // download button yields two records, and the cancelled one, added first with
                // Selected false and an empty URL, is the one kept.
                return documents.GroupBy(document => document.UUID).Select(group => group.First()).ToList();
            }
            catch (Exception error)
            {
                // Any exception, such as a missing element or a bad number, becomes
                // OnDownLoadError and the method returns null.
                RaiseDownloadErrorEvent(error.Message);
            }
            finally
            {
                webBrowserContent?.Dispose();
            }
            return null;
        }

        /// <summary>
        /// Searches one range from the start date and time to the end date and time with no
        /// day-by-day split. Full pages pull the window end back as createParamsToQuery does, but a
        /// read window resets the end to the overall end fechaFinBusq. The day, month and year
        /// texts are rewritten from smallest and biggest after every move, because the form takes
        /// whole dates.
        /// </summary>
        private async Task<List<Document>> createParamsToQueryIssued(string directory, string Year, string Month, string Day, string YearEnd, string MonthEnd, string DayEnd, string State, string Receipt, string Complement,int HourI = 0, int MinI = 0, int SecI = 0, int HourE = 23, int MinE = 59, int SecE = 59, bool aForzarDescargaPorDia = false)
        {
            documents = new List<Document>();
            // Invalid numbers or an impossible date throw here, outside any try, so they reach the
            // caller as exceptions and not through OnDownLoadError.
            DateTime fechaBusq = new DateTime(Convert.ToInt32(Year), Convert.ToInt32(Month), Convert.ToInt32(Day), HourI, MinI, SecI);
            // Copy of the start, the zero point for progress.
            DateTime fechaBusqTmp = new DateTime(fechaBusq.Ticks);
            DateTime fechaFinBusq = new DateTime(Convert.ToInt32(YearEnd), Convert.ToInt32(MonthEnd), Convert.ToInt32(DayEnd), HourE, MinE, SecE);
            long total = (fechaFinBusq.Ticks - fechaBusq.Ticks);
            DateTime smallest = fechaBusq;
            DateTime biggest = fechaFinBusq;
            do
            {
                // Each pass uses a fresh browser that is disposed in the finally; an error in one
                // pass is reported and ends the search.
                WebBrowser webBrowserContent = new WebBrowser();
                // The address is fixed here instead of being read from the configuration as
                // urlConsulta is in the other search.
                webBrowserContent.Navigate("https://portalcfdi.facturaelectronica.sat.gob.mx/ConsultaEmisor.aspx");

                int seg = 0;
                // Waits for the page in one-second polls; going past timeoutSeconds polls, about
                // 302 s for a value of 300, raises OnSessionCaduced and returns null.
                while (!satLogin.validateBrowser(configuration.getSingleValueFromConfig("botonFechas"), webBrowserContent))
                {
                    await Task.Delay(1000);
                    if (seg > timeoutSeconds)
                    {
                        RaiseSessionCaducedEvent();
                        return null;
                    }
                    seg++;
                }
               
                webBrowserContent.Document.GetElementById(configuration.getSingleValueFromConfig("botonFechas")).InvokeMember("click");
                webBrowserContent.Document.InvokeScript(configuration.getSingleValueFromConfig("scriptFechas"));

                while (webBrowserContent.ReadyState != WebBrowserReadyState.Complete)
                {
                    Application.DoEvents();
                }
                seg = 0;
                // Same readiness check as the other search, but through
                // checkifZoneDateIsEnabledIssued.
                while (!checkifZoneDateIsEnabledIssued(webBrowserContent))
                {
                    await Task.Delay(1000);
                    if (seg > timeoutSeconds)
                    {
                        RaiseSessionCaducedEvent();
                        return null;
                    }
                    seg++;
                }

                try
                {
                    // Dates are written as day/month/year; day 05 and month 3 give 05/3/ plus the
                    // year on the first pass, while later passes write the month with two digits.
                    webBrowserContent.Document.GetElementById(configuration.getSingleValueFromConfig("vFechainicial")).SetAttribute("value", Day + "/" + Month + "/" + Year);
                    webBrowserContent.Document.GetElementById(configuration.getSingleValueFromConfig("vFechaFinal")).SetAttribute("value", DayEnd + "/" + MonthEnd + "/" + YearEnd);
                    webBrowserContent.Document.GetElementById(configuration.getSingleValueFromConfig("vFechaInicialHora")).SetAttribute("value", HourI.ToString());
                    webBrowserContent.Document.GetElementById(configuration.getSingleValueFromConfig("vFechaInicialMinuto")).SetAttribute("value", MinI.ToString());
                    webBrowserContent.Document.GetElementById(configuration.getSingleValueFromConfig("vFechaInicialSegundo")).SetAttribute("value", SecI.ToString());
                    webBrowserContent.Document.GetElementById(configuration.getSingleValueFromConfig("vFechaFinalHora")).SetAttribute("value", HourE.ToString());
                    webBrowserContent.Document.GetElementById(configuration.getSingleValueFromConfig("vFechaFinalMinuto")).SetAttribute("value", MinE.ToString());
                    webBrowserContent.Document.GetElementById(configuration.getSingleValueFromConfig("vfechaFinalSegundo")).SetAttribute("value", SecE.ToString());
                    // Receipt fills the TxtRfcReceptor field, and State and Complement fill the
                    // status and complement lists.
                    webBrowserContent.Document.GetElementById(configuration.getSingleValueFromConfig("TxtRfcReceptor")).SetAttribute("value", Receipt.ToString());
                    webBrowserContent.Document.GetElementById(configuration.getSingleValueFromConfig("DdlEstadoComprobante")).SetAttribute("value", State.ToString());
                    webBrowserContent.Document.GetElementById(configuration.getSingleValueFromConfig("ddlComplementos")).SetAttribute("value", Complement.ToString());
                    
                    webBrowserContent.Document.GetElementById(configuration.getSingleValueFromConfig("botonBuscar")).InvokeMember("click");
                    seg = 0;
                    // The result wait polls every 1.5 s, so a timeoutSeconds of 300 gives up after
                    // 302 polls, about 453 s.
                    while (!validateNodes(webBrowserContent))
                    {
                        await Task.Delay(1500);
                        if (seg > timeoutSeconds)
                        {
                            RaiseSessionCaducedEvent();
                            return null;
                        }
                        seg++;
                    }
                    HtmlDocument doc = new HtmlDocument();
                    string html = webBrowserContent.Document.GetElementById(configuration.getSingleValueFromConfig("Paginas")).OuterHtml;
                    doc.LoadHtml(html);

                    HtmlNodeCollection divs = doc.DocumentNode.SelectNodes(configuration.getSingleValueFromConfig("divPaginas"));
                    if (divs != null)
                    {
                        // As in the day search, 500 or more rows over a window wider than one
                        // second pull the end back by half the span without reading anything.
                        if (divs.Count >= 500)
                        {
                            TimeSpan ts = biggest.Subtract(smallest);
                            // Example: 1 January 00:00:00 to 31 January 23:59:59 spans 31 days
                            // less one second; moving back by half of that from the end gives 16
                            // January 11:59:59.5, written as 16/01 and 11:59:59.
                            double diff_te_hours = ts.TotalHours / 2, diff_te_seconds = ts.TotalSeconds;

                            if (diff_te_seconds <= 1)
                            {
                                documents.AddRange(ReadDocumentsAllIssued(html, directory));
                                smallest = smallest.AddSeconds(1);
                                Year = smallest.Year.ToString();
                                Month = smallest.Month.ToString("00");
                                Day = smallest.Day.ToString("00");
                                HourI = smallest.Hour;
                                MinI = smallest.Minute;
                                SecI = smallest.Second;

                                biggest = fechaFinBusq;
                                YearEnd = biggest.Year.ToString();
                                MonthEnd = biggest.Month.ToString("00");
                                DayEnd = biggest.Day.ToString("00");
                                HourE = biggest.Hour;
                                MinE = biggest.Minute;
                                SecE = biggest.Second;

                                // Share of the whole range already passed, truncated by integer
                                // tick arithmetic; reaching the midpoint of the range reports 50.
                                double progress = ((smallest.Ticks - fechaBusqTmp.Ticks) * 100 / total);
                                RaiseDownloadCreateAdvanceEvent((int)progress,100);
                            }
                            else
                            {
                                biggest = biggest.AddHours(-diff_te_hours);

                                YearEnd = biggest.Year.ToString();
                                MonthEnd = biggest.Month.ToString("00");
                                DayEnd = biggest.Day.ToString("00");
                                HourE = biggest.Hour;
                                MinE = biggest.Minute;
                                SecE = biggest.Second;
                            }
                        }
                        else
                        {
                            // Reads the window, then restarts from one second after its end up to
                            // the overall end fechaFinBusq.
                            documents.AddRange(ReadDocumentsAllIssued(html, directory));
                            smallest = biggest.AddSeconds(1);
                            Year = smallest.Year.ToString();
                            Month = smallest.Month.ToString("00");
                            Day = smallest.Day.ToString("00");
                            HourI = smallest.Hour;
                            MinI = smallest.Minute;
                            SecI = smallest.Second;

                            biggest = fechaFinBusq;
                            YearEnd = biggest.Year.ToString();
                            MonthEnd = biggest.Month.ToString("00");
                            DayEnd = biggest.Day.ToString("00");
                            HourE = biggest.Hour;
                            MinE = biggest.Minute;
                            SecE = biggest.Second;

                            double progress = ((smallest.Ticks - fechaBusqTmp.Ticks) * 20 / total);
                            RaiseDownloadCreateAdvanceEvent((int)progress, 20);
                        }
                    }
                    else
                    {
                        // No rows: skip past this window and query the rest of the range.
                        smallest = biggest.AddSeconds(1);
                        Year = smallest.Year.ToString();
                        Month = smallest.Month.ToString("00");
                        Day = smallest.Day.ToString("00");
                        HourI = smallest.Hour;
                        MinI = smallest.Minute;
                        SecI = smallest.Second;

                        biggest = fechaFinBusq;
                        YearEnd = biggest.Year.ToString();
                        MonthEnd = biggest.Month.ToString("00");
                        DayEnd = biggest.Day.ToString("00");
                        HourE = biggest.Hour;
                        MinE = biggest.Minute;
                        SecE = biggest.Second;
                    }
                    doc = null;
                    html = null;
                    divs = null;
                }
                catch (Exception ex)
                {
                    // An exception from the form or the parsing ends the whole range search with
                    // OnDownLoadError and null; windows already read are left out of the return
                    // value but stay in the shared documents list.
                    RaiseDownloadErrorEvent(ex.Message);
                    return null;
                }
                finally
                {
                    webBrowserContent?.Dispose();
                }
            } while (smallest.CompareTo(fechaFinBusq) < 0);
            // Deduplicates by UUID, keeping the first record seen.
            return documents.GroupBy(document => document.UUID).Select(group => group.First()).ToList();
        }

        /// <summary>
        /// Tells whether a search has finished: true when the whole page, re-parsed with
        /// HtmlAgilityPack, has at least one divPaginas row, or when the no-results panel exists
        /// and its inline style does not contain none. Because the whole HTML element is searched
        /// rather than Paginas, rows anywhere on the page count.
        /// </summary>
        public bool validateNodes(WebBrowser webBrowserContent)
        {
            HtmlDocument doc = new HtmlDocument();
            doc.LoadHtml(webBrowserContent.Document.GetElementsByTagName("HTML")[0].OuterHtml);

            // ?.Count turns a null match into a null comparison, which evaluates to false.
            if (doc.DocumentNode.SelectNodes(configuration.getSingleValueFromConfig("divPaginas"))?.Count > 0)
            {
                return true;
            }else
                if (webBrowserContent.Document.GetElementById("ctl00_MainContent_PnlNoResultados") != null)
                if (webBrowserContent.Document.GetElementById("ctl00_MainContent_PnlNoResultados").Style.Contains("none") == false)
                {
                    return true;
                }
            return false;
        }

        /// <summary>
        /// Returns the container that CookieValidation.GetUriCookieContainer gives for the
        /// browser's current address, after adding back into it the cookies it already holds for
        /// that address.
        /// </summary>
        private static CookieContainer getCookies(WebBrowser webBrowserContent)
        {
            Uri url = new Uri(webBrowserContent.Url.AbsoluteUri);
            CookieContainer cookies = CookieValidation.GetUriCookieContainer(url);
            CookieCollection col = cookies.GetCookies(url);
            cookies.Add(col);
            return cookies;
        }
        
        /// <summary>
        /// Each row may add up to two records: one if it mentions Cancelado, holding its
        /// cancellation receipt link, and one if it has a download button. Any parse error stops
        /// reading and is passed on to the caller.
        /// </summary>
        private static List<Document> ReadDocumentsAll(string html, string directory)
        {
            List<Document> docs = new List<Document>();
            HtmlDocument doc = new HtmlDocument();
            doc.LoadHtml(html);
            try
            {
                // Callers pass only HTML whose divPaginas query already matched, so divs is not
                // null here.
                HtmlNodeCollection divs = doc.DocumentNode.SelectNodes(configuration.getSingleValueFromConfig("divPaginas"));

                foreach (HtmlNode div in divs)
                {
                    // URL stays empty for the cancelled record, because it is assigned only in the
                    // download-button branch below.
                    string URL = "";
                    if (div.InnerHtml.Contains("Cancelado"))
                    {
                        string urlF = string.Empty;
                        // The text test is a quick filter; the XPath then requires a span whose id
                        // is exactly BtnRecuperaAcuseFinal under a td and a div.
                        if (div.InnerHtml.Contains("BtnRecuperaAcuseFinal"))
                        {
                            if (div.SelectSingleNode("td//div//span[@id='BtnRecuperaAcuseFinal']") != null)
                            {
                                HtmlAttribute att = div.SelectSingleNode("td//div//span[@id='BtnRecuperaAcuseFinal']").Attributes[configuration.getSingleValueFromConfig("urlDescarga")];
                                // Keeps the first quoted argument of the handler call: for
                                // f('a','b'); the substring starts at the quote after the
                                // parenthesis and drops the last two characters, giving 'a','b',
                                // and splitting on commas and stripping quotes yields a. The
                                // javascript:window.location.href= prefix is removed as well.
                                string valAtt = att.Value.Substring(att.Value.IndexOf("('") + 1, att.Value.Length - att.Value.IndexOf("('") - 3);
                                urlF = valAtt.Split(',')[0].Replace("'", "").Replace("javascript:window.location.href=", "");
                            }
                        }
                        Document document = new Document();
                        document.URL = URL;
                        document.Selected = false;
                        // Column positions come from the configuration as ChildNodes indexes;
                        // HtmlAgilityPack counts text nodes there too, so the indexes depend on
                        // the row markup, and a non-numeric or too-large index throws out of the
                        // method.
                        document.UUID = div.ChildNodes[int.Parse(configuration.getSingleValueFromConfig("NodeUUID"))].InnerText;
                        document.IssuerRFC = div.ChildNodes[int.Parse(configuration.getSingleValueFromConfig("RFCEmisor"))].InnerText;
                        document.IssuerName = div.ChildNodes[int.Parse(configuration.getSingleValueFromConfig("NameEmisor"))].InnerText;
                        document.ReceiverRFC = div.ChildNodes[int.Parse(configuration.getSingleValueFromConfig("RFCReceptor"))].InnerText;
                        document.ReceiverName = div.ChildNodes[int.Parse(configuration.getSingleValueFromConfig("NameReceptor"))].InnerText;
                        document.EmissionDate = div.ChildNodes[int.Parse(configuration.getSingleValueFromConfig("DateEmision"))].InnerText;
                        document.CertificationDate = div.ChildNodes[int.Parse(configuration.getSingleValueFromConfig("DateCertificacion"))].InnerText;
                        document.PAC = div.ChildNodes[int.Parse(configuration.getSingleValueFromConfig("PAC"))].InnerText;
                        document.Total = div.ChildNodes[int.Parse(configuration.getSingleValueFromConfig("Total"))].InnerText;
                        document.Effect = div.ChildNodes[int.Parse(configuration.getSingleValueFromConfig("Effecto"))].InnerText;
                        document.State = div.ChildNodes[int.Parse(configuration.getSingleValueFromConfig("Estado"))].InnerText;
                        document.CancelationDate = div.ChildNodes[int.Parse(configuration.getSingleValueFromConfig("DateCancelacion"))].InnerText;
                        // The cancellation status is read from fixed position 13, not from the
                        // configuration.
                        document.EstadoCancelacion = div.ChildNodes[13].InnerText;
                        document.UrlAcuseCancel = urlF;
                        docs.Add(document);
                    }

                    // A row with a download button yields its own record even when a cancelled
                    // record was already added for it above.
                    if (div.SelectSingleNode(configuration.getSingleValueFromConfig("btnDescargaRow")) != null)
                    {
                        HtmlAttribute att = div.SelectSingleNode(configuration.getSingleValueFromConfig("btnDescargaRow")).Attributes[configuration.getSingleValueFromConfig("urlDescarga")];
                        string valAtt = att.Value.Substring(att.Value.IndexOf("('") + 1, att.Value.Length - att.Value.IndexOf("('") - 3);
                        URL = valAtt.Split(',')[0].Replace("'", "");
                        Document document = new Document();
                        document.URL = URL;
                        // Selected is set only when the parsed link is not empty; an empty link
                        // leaves it at the Document default.
                        if (document.URL != "")
                        {
                            document.Selected = true;

                        }

                        document.UUID = div.ChildNodes[int.Parse(configuration.getSingleValueFromConfig("NodeUUID"))].InnerText;
                        document.IssuerRFC = div.ChildNodes[int.Parse(configuration.getSingleValueFromConfig("RFCEmisor"))].InnerText;
                        document.IssuerName = div.ChildNodes[int.Parse(configuration.getSingleValueFromConfig("NameEmisor"))].InnerText;
                        document.ReceiverRFC = div.ChildNodes[int.Parse(configuration.getSingleValueFromConfig("RFCReceptor"))].InnerText;
                        document.ReceiverName = div.ChildNodes[int.Parse(configuration.getSingleValueFromConfig("NameReceptor"))].InnerText;
                        document.EmissionDate = div.ChildNodes[int.Parse(configuration.getSingleValueFromConfig("DateEmision"))].InnerText;
                        document.CertificationDate = div.ChildNodes[int.Parse(configuration.getSingleValueFromConfig("DateCertificacion"))].InnerText;
                        document.PAC = div.ChildNodes[int.Parse(configuration.getSingleValueFromConfig("PAC"))].InnerText;
                        document.Total = div.ChildNodes[int.Parse(configuration.getSingleValueFromConfig("Total"))].InnerText;
                        document.Effect = div.ChildNodes[int.Parse(configuration.getSingleValueFromConfig("Effecto"))].InnerText;
                        document.State = div.ChildNodes[int.Parse(configuration.getSingleValueFromConfig("Estado"))].InnerText;
                        document.CancelationDate = div.ChildNodes[int.Parse(configuration.getSingleValueFromConfig("DateCancelacion"))].InnerText;
                        document.EstadoCancelacion = div.ChildNodes[13].InnerText;
                        docs.Add(document);
                    }
                }
            }
            catch
            {
                // Rethrows unchanged with the original stack, so the caller's catch reports the
                // failure.
                throw;
            }

            return docs;
        }

        /// <summary>
        /// Builds one record per row that has a download button and skips other rows, cancelled or
        /// not. Besides the download link it collects the link from the BtnRecuperaAcuse span into
        /// UrlCancel and the link from the BtnRecuperaAcuseFinal span into UrlAcuseCancel, each
        /// parsed from its first quoted argument like the download link.
        /// </summary>
        private static List<Document> ReadDocumentsAllIssued(string html, string directory)
        {
            List<Document> docs = new List<Document>();
            HtmlDocument doc = new HtmlDocument();
            doc.LoadHtml(html);
            try
            {
                HtmlNodeCollection divs = doc.DocumentNode.SelectNodes(configuration.getSingleValueFromConfig("divPaginas"));

                foreach (HtmlNode div in divs)
                {
                    if (div.SelectSingleNode(configuration.getSingleValueFromConfig("btnDescargaRow")) != null)
                    {
                        HtmlAttribute att = div.SelectSingleNode(configuration.getSingleValueFromConfig("btnDescargaRow")).Attributes[configuration.getSingleValueFromConfig("urlDescarga")];
                        string valAtt = att.Value.Substring(att.Value.IndexOf("('") + 1, att.Value.Length - att.Value.IndexOf("('") - 3);
                        string URL = valAtt.Split(',')[0].Replace("'", "");
                        string UrlAceptacion = string.Empty;

                        string urlF= string.Empty;
                        // The text BtnRecuperaAcuse also occurs inside BtnRecuperaAcuseFinal, so
                        // the exact-id XPath decides whether this link is found.
                        if (div.OuterHtml.Contains("BtnRecuperaAcuse"))
                        {
                            if (div.SelectSingleNode("td//div//span[@id='BtnRecuperaAcuse']") != null)
                            {
                                HtmlAttribute att1 = div.SelectSingleNode("td//div//span[@id='BtnRecuperaAcuse']").Attributes[configuration.getSingleValueFromConfig("urlDescarga")];
                                string valAtt1 = att1.Value.Substring(att1.Value.IndexOf("('") + 1, att1.Value.Length - att1.Value.IndexOf("('") - 3);
                                UrlAceptacion = valAtt1.Split(',')[0].Replace("'", "");
                            }
                        }

                        if (div.OuterHtml.Contains("BtnRecuperaAcuseFinal"))
                        {
                            if (div.SelectSingleNode("td//div//span[@id='BtnRecuperaAcuseFinal']") != null)
                            {
                                HtmlAttribute att2 = div.SelectSingleNode("td//div//span[@id='BtnRecuperaAcuseFinal']").Attributes[configuration.getSingleValueFromConfig("urlDescarga")];
                                string valAtt2 = att2.Value.Substring(att2.Value.IndexOf("('") + 1, att2.Value.Length - att2.Value.IndexOf("('") - 3);
                                // As for the download link, the first quoted argument is kept, and
                                // the javascript:window.location.href= prefix is stripped.
                                urlF = valAtt2.Split(',')[0].Replace("'", "").Replace("javascript:window.location.href=", "");
                            }
                        }
                        Document document = new Document();
                        document.URL = URL;
                        if (document.URL != "")
                        {
                            document.Selected = true;

                        }

                        document.UUID = div.ChildNodes[int.Parse(configuration.getSingleValueFromConfig("NodeUUID"))].InnerText;
                        document.IssuerRFC = div.ChildNodes[int.Parse(configuration.getSingleValueFromConfig("RFCEmisor"))].InnerText;
                        document.IssuerName = div.ChildNodes[int.Parse(configuration.getSingleValueFromConfig("NameEmisor"))].InnerText;
                        document.ReceiverRFC = div.ChildNodes[int.Parse(configuration.getSingleValueFromConfig("RFCReceptor"))].InnerText;
                        document.ReceiverName = div.ChildNodes[int.Parse(configuration.getSingleValueFromConfig("NameReceptor"))].InnerText;
                        document.EmissionDate = div.ChildNodes[int.Parse(configuration.getSingleValueFromConfig("DateEmision"))].InnerText;
                        document.CertificationDate = div.ChildNodes[int.Parse(configuration.getSingleValueFromConfig("DateCertificacion"))].InnerText;
                        document.PAC = div.ChildNodes[int.Parse(configuration.getSingleValueFromConfig("PAC"))].InnerText;
                        document.Total = div.ChildNodes[int.Parse(configuration.getSingleValueFromConfig("Total"))].InnerText;
                        document.Effect = div.ChildNodes[int.Parse(configuration.getSingleValueFromConfig("Effecto"))].InnerText;
                        document.State = div.ChildNodes[int.Parse(configuration.getSingleValueFromConfig("Estado"))].InnerText;
                        document.UrlCancel = UrlAceptacion;
                        // Cancellation date and status come from fixed positions 14 and 13 here,
                        // while ReadDocumentsAll reads the date through the DateCancelacion
                        // setting.
                        document.CancelationDate = div.ChildNodes[14].InnerText;
                        document.EstadoCancelacion = div.ChildNodes[13].InnerText;
                        document.UrlAcuseCancel = urlF;
                        docs.Add(document);
                    }
                }
            }
            catch (Exception ex)
            {
                // Rethrows unchanged, so createParamsToQueryIssued's catch reports it through
                // OnDownLoadError.
                throw;
            }
            return docs;
        }
        #endregion
    }
}
