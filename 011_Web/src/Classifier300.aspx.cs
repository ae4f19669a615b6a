/*
 * Serves a page that loads downloaded tax receipts for one company, shows them in a server-paged
 * grid, lets the user mark and annotate them in bulk, and exports them to an Excel file. On first
 * load the page reads the query string into per-user session state (company, RFC, document type)
 * and resets the receipt lists and progress summaries. GetDownloadedSATReceipt2 then fills the
 * session receipt list on a background task while the client polls GetLoadingSummary. RefreshTable
 * rebuilds the filtered list on each grid request, and the check, metadata and RFC-mismatch
 * methods all act on that filtered list, so the grid must be refreshed before they mean anything.
 * Session-backed properties hold per-user data, while plain static fields are shared by every
 * request in the application.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Web.Services;
using System.Text;
using System.IO;
using System.Web;
using System.Linq;
using Microsoft.Office.Interop.Excel;
using System.Runtime.InteropServices;
using IxreNex.ADD.Entities;
using Excel = Microsoft.Office.Interop.Excel;
using IxreNex.ADD;
using System.Web.UI.WebControls;
using SyvaTec.Utils.Extensions;
using SyvaTec.Utils;
using System.Diagnostics.Eventing.Reader;
using SyvaTec.Utils.Log;
using SyvaTec.Bitacora;
using SyvaTec.Storage;
using SaciEntities;
using Newtonsoft.Json;
namespace Web
{
    public partial class Classifier300 : System.Web.UI.Page
    {
        /// <summary>
        /// Per-user load progress kept in session; reading it when absent creates and stores an
        /// empty summary, so callers never see null while a request context exists.
        /// </summary>
        private static LoadingSummary _loadingSummary
        {
            get { return (LoadingSummary)(HttpContext.Current.Session["LoadingSummary"] ?? (HttpContext.Current.Session["LoadingSummary"] = new LoadingSummary())); }
            set { HttpContext.Current.Session["LoadingSummary"] = value; }
        }
        /// <summary>
        /// Static rather than session-backed, so one import summary instance is shared by every
        /// user of the application.
        /// </summary>
        private static ImportSummary _importSummary = new ImportSummary();
        /// <summary>
        /// Full set of receipts for the current user, as last loaded by the background task or by
        /// GetLatestLoadADD; RefreshTable filters and pages from it.
        /// </summary>
        private static List<SATReceipt> _satReceiptList
        {
            get { return (List<SATReceipt>)(HttpContext.Current.Session["SatReceiptList"] ?? (HttpContext.Current.Session["SatReceiptList"] = new List<SATReceipt>())); }
            set { HttpContext.Current.Session["SatReceiptList"] = value; }
        }
        /// <summary>
        /// Receipts that matched the last grid request's search, date filter and sort; every bulk
        /// check and metadata method works on this list, not on the full one.
        /// </summary>
        private static List<SATReceipt> _filterReceiptList
        {
            get { return (List<SATReceipt>)(HttpContext.Current.Session["FilterReceiptList"] ?? (HttpContext.Current.Session["FilterReceiptList"] = new List<SATReceipt>())); }
            set { HttpContext.Current.Session["FilterReceiptList"] = value; }
        }
        
        private static List<SATReceipt> saveLast = new List<SATReceipt>();
        private static IADDManager addManager = new ADDManager();

        /// <summary>
        /// Static, so the access level parsed on a user's first load is seen by every later request
        /// in the application.
        /// </summary>
        public static eAcceso Acceso = eAcceso.SyvaTec;
        #region Properties
        /// <summary>
        /// Session-held company id; stays null until Page_Load receives a non-empty GuidCompany,
        /// and the web methods pass it to the manager calls.
        /// </summary>
        public static string GuidCompany
        {
            get { return HttpContext.Current.Session["GuidCompany"] as string; }
            set { HttpContext.Current.Session["GuidCompany"] = value; }
        }
        public string SN { get; set; }
        public enum eAcceso
        {
            SyvaTec=0,
            Visor=1,
            Contabilidad=2
        }
        public string LoadType
        { get; set; }

        private static bool CanLoadDocuments { get; set; }
        #endregion

        #region Events
        /// <summary>
        /// Forces UTF-8 on request and response, then on the first GET only reads the query string
        /// and sets up per-user state; postbacks skip all of it.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            Response.ContentEncoding = Encoding.UTF8;
            Response.HeaderEncoding = Encoding.UTF8;
            Response.ContentType = "text/html; charset=utf-8";
            Request.ContentEncoding = Encoding.UTF8;
            Request.ContentType = "text/html; charset=utf-8";

            try
            {
                if (!this.IsPostBack)
                {
                    //get passed querystring values (GuidCompany, CompanyName)

                    string guidCompany = Request["GuidCompany"];
                    string nombreEmpresa = Request["CompanyName"];
                    _currentCompanyRfc = Request["CompanyRfc"];
                    string hasADD = Request["HasAdd"];
                    // Enum.Parse throws when Acceso is missing or unknown, which ends the setup
                    // early inside the try.
                    Acceso = (eAcceso)Enum.Parse(typeof(eAcceso),Request["Acceso"]);
                    // The Contabilidad access level hides the company menu and the
                    // automatic-download entry; the other two levels show them.
                    bool show = Acceso != eAcceso.Contabilidad;
                    mnuEmpresas.Visible = show;

                    automaticas.Visible = show;

                    //set properties
                    CanLoadDocuments = false;
                    this.HidesLastADDLoading = false;
                    _isLuceneStorage = false;
                    this.DownloadProvider = Request["DownloadProvider"];

                    // With HasAdd "true" (any case) the viewer menu keeps its link and loses its
                    // class; otherwise it keeps the class and loses rel and href.
                    if (hasADD != null && hasADD.ToUpper() == "TRUE")
                    {
                        mnuvisor.Attributes.Remove("class");
                    }
                    else
                    {
                        mnuvisor.Attributes.Remove("rel");
                        mnuvisor.Attributes.Remove("href");
                    }

                    if (guidCompany != Guid.Empty.ToString())
                    {
                        mnuDescargar.Attributes.Remove("class");
                    }

                    if (guidCompany != Guid.Empty.ToString())
                    {
                        mnuManagerrfc.Attributes.Remove("class");
                    }

                    string tipodoc = Request["TypeDocument"];
                    int typeInt = 0;
                    // The manager session is started before SetType, so the document type is
                    // applied to a live session.
                    addManager.InitSession();
                    this.LoadType = "";
                    // TypeDocument 1–6 maps to a load type; for example 5 gives "satemitidossat".
                    // A value that is not a number, or a number outside 1–6, leaves LoadType
                    // empty, and SetType is only called for numeric input.
                    if (int.TryParse(tipodoc, out typeInt))
                    {
                        switch (typeInt)
                        {
                            case 1:
                                this.LoadType = "satemitidos";
                                break;
                            case 2:
                                this.LoadType = "satrecibidos";
                                break;
                            case 3:
                                this.LoadType = "localemitidos";
                                break;
                            case 4:
                                this.LoadType = "localrecibidos";
                                break;
                            case 5:
                                this.LoadType = "satemitidossat";
                                break;
                            case 6:
                                this.LoadType = "satrecibidossat";
                                break;
                        }

                        addManager.SetType(typeInt);
                    }
                    // Stored in session because UpdateMetadata and MismatchRfc pick issuer or
                    // receiver RFC by testing whether this text contains "emitido" or "recibido";
                    // an empty type matches neither.
                    _docType = this.LoadType;
                    //if there are parameters, search for valid information
                    if (!string.IsNullOrEmpty(guidCompany) && Guid.Empty != Guid.Parse(guidCompany))
                    {
                        //we have a valid GuidCompany -> get metadata & upload data for this company
                        GuidCompany = guidCompany;
                        // The parsed id is also handed to the shared company provider, separately
                        // from the session copy in GuidCompany.
                        CompanyGuidProvider.Instance.SetCompanyGuid(Guid.Parse(guidCompany));

                        //if the passed company name has a &amp; (in URL) -> replace with &  
                        string _nombreempresa = nombreEmpresa.Replace("&amp;", "&");

                        //to prevent large strings to appear in window header
                        if(_nombreempresa.Length > 80) { _nombreempresa = _nombreempresa.Substring(0, 80); }

                        lblCompany.InnerText = _nombreempresa;
                        lblCompany.Attributes.Add("title", _nombreempresa);
                        RfcTitle.InnerText = _currentCompanyRfc;
                    }

                    // The grid state is reset last, after the document type and company are known.
                    SN = addManager.GetSerialNumber();

                    InitializeDataTable();
                }
            }
            catch (Exception ex)
            {

            }
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Empties both session receipt lists and replaces both summaries; the loading summary
        /// starts with IsFinished true and zero counters, so a poll before any load reports nothing
        /// running.
        /// </summary>
        private void InitializeDataTable()
        {
            _satReceiptList.Clear();
            _filterReceiptList.Clear();

            _importSummary = new ImportSummary
            {
                ErrorDocsCounter = 0,
                AdditionalMessage = null,
                IsFinished = false,
                NewDocsCounter = 0,
                TotalDocs = 0,
                ChangedDocsCounter = 0,
                DocsWithoutXmlCounter = 0,
                NotSentDocsCounter = 0,
            };
            _loadingSummary = new LoadingSummary
            {
                Counter = 0,
                IsFinished = true,
                Response = null,
                StepMessage = null,
                TotalDocs = 0
            };
        }
        #endregion Private methods

        #region Web methods
        #region config table
        // config table

        [WebMethod]
        public static string ProcessData(int draw, int start, int length, int orderColumn, string orderDirection)
        {
            var data = new dynamic[]
                { new {Id = 1, Name = "John Doe"},
                    new {Id = 2, Name = "Jane Doe"}, };

            var orderedData = OrderData(data, orderColumn, orderDirection);
            var recordsTotal = orderedData.Length;
            var pagedData = orderedData.Skip(start).Take(length).ToArray();

            //Fake the total number of record to test the server side feature
            var recordsFiltered = recordsTotal;

            var returnJson = new
            {
                draw = draw, //for AJAX interaction
                recordsTotal = recordsTotal, //Total number of records
                recordsFiltered = recordsFiltered, //Total number of records filtered
                data = pagedData //The data
            };

            return JsonConvert.SerializeObject(returnJson);
        }

        static dynamic[] OrderData(dynamic[] data, int orderColumn, string orderDirection)
        {
            return data;
        }
        #endregion
        #region bases_cargadas

        /// <summary>
        /// Correct the flags for exigibles,cancelables and not active receipts
        /// </summary>
        private static void fixSatReceiptList(List<SATReceipt> satReceiptList)
        {
            // Normalises state codes in place: "0" becomes "Cancelado", "1" becomes "Vigente", and
            // any other value is kept. Each receipt starts checked, except cancelled ones when
            // Lucene storage is on.
            satReceiptList.ForEach(doc =>
            {
                if (doc.Estado == "0") doc.Estado = "Cancelado";
                else if (doc.Estado == "1") doc.Estado = "Vigente";

                //if receipt is canceled and is luceneStorage -> set checked out
                if (doc.Estado == "Cancelado" && (_isLuceneStorage)) doc.Checked = false;
                else doc.Checked = true;
            });
        }

        /// <summary>
        /// Starts the receipt download in the background and returns right away; true only means
        /// the task was started. The client polls GetLoadingSummary until IsFinishedSATReceipt
        /// turns true.
        /// </summary>
        [WebMethod(true)]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public static async Task<bool> GetDownloadedSATReceipt2()
        {
            _existsADD = 0;
            _totalNewADD = 0;

            // When loading is not allowed it returns false without touching the summary, so no
            // poll will wait on a task.
            if (!CanLoadDocuments)
                return false;

            // Cleared before the task starts, so a poll that arrives between this call and the
            // task's finally block sees the load as still running.
            _loadingSummary.IsFinishedSATReceipt = false;

            addManager.GetSession(GuidCompany);

            // The task runs outside the request, where HttpContext.Current is null: it takes the
            // user's session, company and summary with it.
            var session = HttpContext.Current.Session;
            var guidCompany = GuidCompany;
            var loadingSummary = _loadingSummary;

            _ = Task.Run(() =>
            {
                try
                {
                    var result = new SATReceiptResult();

                    // The captured summary is passed by ref, so the manager can report progress on
                    // it or replace the local reference while the request has already returned.
                    result = addManager.GetSATReceipts(guidCompany, ref loadingSummary);

                    // Clearing the last log path makes the next OpenBitacora write a fresh log
                    // copy instead of reopening the old one.
                    _lastBitacora = String.Empty;

                    // The session list is only replaced when at least one receipt came back; an
                    // empty or null result leaves the previous list in place.
                    if (result != null && result.SATReceipts != null && result.SATReceipts.Count > 0)
                    {
                        _existsADD = result.ExistsDocuments;
                        BitacoraWriter.SetFileData("cfdiaddexists", result.ExistsDocuments.ToString());

                        fixSatReceiptList(result.SATReceipts);
                        // Writes through the captured session object, because the _satReceiptList
                        // property needs HttpContext.Current, which the task does not have.
                        session["SatReceiptList"] = result.SATReceipts;
                    }

                    if (result != null)
                    {
                        _existsADD = result.ExistsDocuments;
                        BitacoraWriter.SetFileData("cfdiaddexists", result.ExistsDocuments.ToString());
                    }

                    loadingSummary.Response = result.Message.ToString();
                }
                catch (Exception ex)
                {
                    // Errors are recorded on the summary, not thrown, because no caller awaits the
                    // task; the client reads Error through GetLoadingSummary.
                    loadingSummary.Error = ex.Message + " " + ex.StackTrace;
                }
                finally
                {
                    //set flag finished when task is completed
                    loadingSummary.IsFinishedSATReceipt = true;

                }
            });

            return true;
        }
       
        #endregion
        [WebMethod(true)]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public static bool validarVersion()
        {
            return addManager.ValidateSaciVersion();
        }
        [WebMethod(true)]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public static List<SATReceipt> GetLatestLoadADD()
        {

            // Replaces the user's receipt list with the latest stored upload, so the next
            // RefreshTable pages over it.
            List<SATReceipt> resultlist = addManager.GetLatestUpload(GuidCompany);
            _satReceiptList = resultlist;
            return resultlist;
        }
        [WebMethod(true)]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public static bool ValidateRFCOwnership(SATReceipt[] list)
        {
            // convirtiendo el array a la lista necesitada. Mismo que esta en el web service
            List<SATReceipt> lista = list.ToList();
            

            // An empty array returns false without calling the manager.
            if (lista != null && lista.Count() > 0)
            {
                return addManager.ValidateRFCOwnership(lista,GuidCompany);
            }
            else
                return false;
        }

        

        [WebMethod(true)]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public static string GetCompanyRFC()
        {
            return _currentCompanyRfc;
        }
        #region get Processes

        /// <summary>
        /// Process options for the page's selection lists; an empty list is returned when the
        /// manager call throws.
        /// </summary>
        protected static List<ListItem> GetProcesses()
        {
            try
            {
                return addManager.GetProcesses();
            }
            catch
            {
            }

            return new List<ListItem>();
        }

        /// <summary>
        /// Obtiene colección de clientes
        /// </summary>
        /// <returns></returns>
        protected static List<ListItem> GetResponsables()
        {
            try
            {
                //Obtenemos los clientes
                if (!string.IsNullOrEmpty(GuidCompany))
                {
                    return addManager.GetResponsables(GuidCompany, false);
                }
            }
            catch
            {
            }

            return new List<ListItem>()
            {
                new ListItem()
                {
                    Text = "- - -",
                    Value = "0"
                }
            };
        }


        #endregion
        #region exportar Excel
        /// <summary>
        /// Both the parse and the format use the thread's current culture. Under es-MX, "1234.5"
        /// becomes "$1,234.50"; a null string converts to 0 and becomes "$0.00", while text that is
        /// not a number throws.
        /// </summary>
        private static string FormatAsCurrency(string numericString)
        {
            decimal decimalValue = Convert.ToDecimal(numericString);
            string currencyString = string.Format("{0:C}", decimalValue);
            return currencyString;
        }

        // exportar a excel

        [WebMethod(true)]
        public static string ExportToExcel(string dt)
        {
            // The JSON is expected to be an array of Invoice objects, whose fields match the rows
            // the grid sends back.
            var invoices = JsonConvert.DeserializeObject<Invoice[]>(dt);

            #region Config xls file
            Microsoft.Office.Interop.Excel.Application xlApp = null;
            var savePath = addManager.GetTempDirectory();
            string xlFile = "";
            var cultureInfoExcel = System.Globalization.CultureInfo.CreateSpecificCulture("es-MX");

            try
            {
                // The Excel COM object is created from its class id; if that fails, the caller
                // gets the message that Excel must be installed.
                xlApp = (Microsoft.Office.Interop.Excel.Application)Activator.CreateInstance(
                    System.Runtime.InteropServices.Marshal.GetTypeFromCLSID(
                        new Guid("00024500-0000-0000-C000-000000000046")));
            }
            catch (Exception ex)
            {
                throw new Exception("Es necesario tener instalado Microsoft Excel.");
            }

            try
            {
                xlApp.Application.Workbooks.Add(Type.Missing);
                int row = 1;
                // Thirteen headers in row 1; their order must match the column indexes written for
                // each invoice below.
                string[] titles = new string[]{
                        "Fecha emisión",
                        "Estado",
                        "Fecha cancelación",
                        "Origen",
                        "Tipo",
                        "RFC",
                        "Total",
                        "UUID",
                        // fields to update only
                        "Descargado",
                        "Proceso",
                        "Responsable",
                        "Referencia",
                        "Observaciones"
                    };
                for (var t = 0; t < titles.Length; t++)
                {
                    xlApp.Cells[row, t + 1] = titles[t];
                }

                var worksheet = xlApp.Worksheets[1];
                row = 2;
                foreach (var invoice in invoices)
                {
                    // The leading space makes Excel store the date as text instead of parsing it
                    // into its own date value.
                    xlApp.Cells[row, 1] = " " + invoice.Fecha_emision.Trim();
                    xlApp.Cells[row, 2] = invoice.Estado;
                    xlApp.Cells[row, 3] = invoice.Fecha_Cancelacion ?? "";
                    xlApp.Cells[row, 4] = invoice.Origen;
                    xlApp.Cells[row, 5] = invoice.Tipo;
                    xlApp.Cells[row, 6] = invoice.RFC;
                    // Total arrives as text, so it is parsed and formatted as currency here; a
                    // non-numeric total throws and ends the export.
                    xlApp.Cells[row, 7] = FormatAsCurrency(invoice.Total);
                    xlApp.Cells[row, 8] = invoice.UUID;
                    xlApp.Cells[row, 9] = invoice.Descargado;
                    xlApp.Cells[row, 10] = invoice.Process;
                    xlApp.Cells[row, 11] = invoice.Responsable;
                    xlApp.Cells[row, 12] = invoice.Reference;
                    xlApp.Cells[row, 13] = invoice.Observations;

                    row++;
                }
                savePath = getPathExcel(savePath);
                //obtener como guardar el archivo.
                xlFile = System.IO.Path.Combine(savePath
                    , "Comprobantes_" + DateTime.Now.ToString("dd_MM_yyyy_hh_mm") + ".xlsx");

                // SaveCopyAs writes the file without changing the open workbook's name, and
                // marking it saved lets Quit close Excel without a save prompt.
                xlApp.ActiveWorkbook.SaveCopyAs(xlFile);
                xlApp.ActiveWorkbook.Saved = true;
                xlApp.Quit();

                // The full server-side path of the file is returned to the client.
                return xlFile;
            }
            catch (Exception ex)
            {
                throw;
            }

            #endregion
        }
        private static string FormatAsCurrency(decimal value)
        {
            return value.ToString("C2",
               System.Globalization.CultureInfo.CreateSpecificCulture("es-MX"));
        }

        // Asignando el path a guardar el excel, se si no existe lo crea.
        private static string getPathExcel(string path)
        {
            path = "C:\\SyvaTecExcel";

            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            return path;
        }
        #endregion
        [WebMethod(true)]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public static string regetCompanies()
        {
            List<Company> companies = addManager.GetCompanies(true);
            string html = "'<div > <h2>Empresas</h2> </div>'";
            return html;
        }
        #region Opcion menu bitacora
        [WebMethod(true)]
        public static void OpenBitacora()
        {
            // The first call after a load copies the current log into a timestamped file and opens
            // it; later calls reopen that same file until the background load clears
            // _lastBitacora.
            if (string.IsNullOrEmpty(_lastBitacora))
            {
                // The folder path is built from the static _rfcaddsql, and is created when
                // missing.
                DirectoryInfo di = new DirectoryInfo(@"C:\DescargasSyvaTec\" + _rfcaddsql + "\\Bitacoras descargas");

                if (!di.Exists)
                {
                    di.Create();
                }

                string fileName = @"C:\DescargasSyvaTec\" + _rfcaddsql + "\\Bitacoras descargas\\Bitacora descarga " + DateTime.Now.ToString("yyyyMMdd_hh_mm") + ".txt";
                _lastBitacora = fileName;
                // Copying and then resetting means the next copied log holds only entries written
                // after this point.
                BitacoraWriter.CopyFile(fileName);
                BitacoraWriter.ResetNewFile();
                // Process.Start launches Notepad on the machine running the web server, not in the
                // user's browser.
                System.Diagnostics.Process.Start("notepad.exe", fileName);
            }
            else
            {
                System.Diagnostics.Process.Start("notepad.exe", _lastBitacora);
            }
        }
        #endregion
        #region datatable

        /// <summary>
        /// Server side of the grid: filters the full receipt list, sorts, stores the result as the
        /// filtered list and returns one page of rows. With a null options object it returns the
        /// total with no rows and leaves the filtered list unchanged.
        /// </summary>
        [WebMethod(true)]
        public static DataTableResult<DetailsTable> RefreshTable(DataTablePaging options)
        {
            var result = new DataTableResult<DetailsTable>
            {
                Total = _satReceiptList.Count()
            };

            List<SATReceipt> pageData = new List<SATReceipt>();
            if (options != null)
            {
                var filtered = _satReceiptList.AsQueryable();
                //apply quickSearch filter
                if (options.Search != null && !string.IsNullOrWhiteSpace(options.Search.Value))
                {
                    // Quick search is a case-sensitive substring match over state, both RFCs, the
                    // total as text, UUID and both business names; a receipt matches when any one
                    // field contains the text.
                    filtered = filtered.Where(x => (!string.IsNullOrEmpty(x.Estado) && x.Estado.Contains(options.Search.Value)) ||
                                                (!string.IsNullOrEmpty(x.RFC) && x.RFC.Contains(options.Search.Value)) ||
                                                (!string.IsNullOrEmpty(x.RFCReceptor) && x.RFCReceptor.Contains(options.Search.Value)) ||
                                                (x.Total.ToString().Contains(options.Search.Value)) ||
                                                (!string.IsNullOrEmpty(x.UUID) && x.UUID.Contains(options.Search.Value)) ||
                                                (!string.IsNullOrEmpty(x.SocialReason) && x.SocialReason.Contains(options.Search.Value)) || 
                                                (!string.IsNullOrEmpty(x.SocialReasonReceptor) && x.SocialReasonReceptor.Contains(options.Search.Value))
                                                );
                }

                //apply sorting
                if (options.Order != null && options.Order.Length != 0)
                {
                    // Only the first sort column is used; grid columns 2–8 map to receipt
                    // properties, and any other index keeps whatever SortBy the client sent.
                    var sortColumn = options.Order[0];
                    options.Descending = (sortColumn.Dir == "desc");
                    switch (sortColumn.Column)
                    {
                        case 2:
                            options.SortBy = nameof(SATReceipt.Date);
                            break;
                        case 3:
                            options.SortBy = nameof(SATReceipt.Estado);
                            break;
                        case 4:
                            options.SortBy = nameof(SATReceipt.FechaCancelacion);
                            break;
                        case 5:
                            options.SortBy = nameof(SATReceipt.RFC);
                            break;
                        case 6:
                            options.SortBy = nameof(SATReceipt.RFCReceptor);
                            break;
                        case 7:
                            options.SortBy = nameof(SATReceipt.Total);
                            break;
                        case 8:
                            options.SortBy = nameof(SATReceipt.UUID);
                            break;
                    }

                } //apply filter on emissionDate
                if (options.DateFilter != null)
                {
                    // Each date bound applies only when its text is present, so a start date alone
                    // gives an open-ended range.
                    if (!string.IsNullOrWhiteSpace(options.DateFilter.Start)) filtered = filtered.Where(x => x.EmissionDate >= options.DateFilter.StartDate);
                    if (!string.IsNullOrWhiteSpace(options.DateFilter.End)) filtered = filtered.Where(x => x.EmissionDate <= options.DateFilter.EndDate);
                }

                filtered = ExpressionHelper.ApplyFilterAndOrder(filtered, options);

                _filterReceiptList.Clear();
                // This replaces the filtered list used by CheckAllItems, CheckSingleItem,
                // UpdateMetadata, CheckedItems and MismatchRfc, so those act on exactly what the
                // last grid request matched.
                _filterReceiptList = filtered.ToList();

                // Paging is applied after filtering; for example Start 20 and Length 10 return
                // filtered items 21 to 30.
                pageData = _filterReceiptList.Skip(options.Start).Take(options.Length).ToList();
                // Total stays the unfiltered count and TotalFiltered is the count after search and
                // dates, as the grid needs both for its paging text.
                result.Total = _satReceiptList.Count();
                result.TotalFiltered = _filterReceiptList.Count;
            }

            var Rows = new List<DetailsTable>();
            foreach (SATReceipt doc in pageData)
            {
                // The Descargado and Process columns are both filled from doc.Process, and Origen
                // shows the issuer's business name.
                DetailsTable detail = new DetailsTable
                {
                    Descargado = doc.Process,
                    Estado = doc.Estado,
                    Fecha_Cancelacion = doc.FechaCancelacion,
                    Fecha_emision = doc.EmissionDate.ToString("dd/MM/yyyy"),
                    Origen = doc.SocialReason,
                    Tipo = doc.Tipo,
                    RFC = doc.RFC,
                    Total = doc.Total,
                    UUID = doc.UUID,
                    ver_mas = "",
                    Observations = doc.Observations,
                    Process = doc.Process,
                    Reference = doc.Reference,
                    Responsable = doc.Responsable
                };
                Rows.Add(detail);
            }
            result.Rows = Rows;

            return result;
        }

        #region mass action operation

        /// <summary>
        /// Sets every receipt in the current filtered list to the given state; cancelled receipts
        /// are forced unchecked when Lucene storage is on, matching the rule used at load time.
        /// </summary>
        [WebMethod(true)]
        public static void CheckAllItems(bool checkAllSelected)
        {
            //do massive by emissionDate Checked -> apply current filter
            _filterReceiptList.ForEach(doc =>
            {
                if (doc.Estado == "Cancelado" && (_isLuceneStorage)) doc.Checked = false;
                else doc.Checked = checkAllSelected;
            });
        }

        [WebMethod(true)]
        public static void CheckSingleItem(UpdateItemModel model)
        {
            if (model == null || string.IsNullOrWhiteSpace(model.UUID)) return;

            // Only the first filtered receipt with the given UUID is changed; receipts outside the
            // current filter cannot be reached.
            foreach (var doc in _filterReceiptList)
            {
                if (doc.UUID == model.UUID)
                {
                    doc.Checked = model.Checked;
                    break;
                }
            }
        }
        /// <summary>
        /// Option picks the field written to each checked filtered receipt: 2 Process, 3
        /// Responsable, 4 Reference, 5 Observations; any other value changes no field but still
        /// gathers RFCs.
        /// </summary>
        [WebMethod(true)]
        public static void UpdateMetadata(UpdateItemModel model)
        {
            if (model == null) return;

            /*
             * 1 . Se recibe rfc de la direccion. 
             * 2 . En el filter se recibe el nuevo prroceso darle a los que estan tikeados y ademas a los que tengan el mismo rfc(tomando en cuenta si es emitido o recibido)
             */

            List<string> rfcs = new List<string>();

            // asignar el proceso tikeados.
            _filterReceiptList.ForEach(doc =>
            {
                if (doc.Checked)
                {
                    switch (model.Option)
                    {
                        case 2: // Proceso
                            doc.Process = model.Process;
                            break;
                        case 3: // Responsable
                            doc.Responsable = model.Responsable;
                            break;
                        case 4: // Referencia
                            doc.Reference = model.Reference;
                            break;
                        case 5: // Observaciones
                            doc.Observations = model.Observations;
                            break;
                    }

                    // preguntar si es emitido o recibido para tomar en cuenta en el rfc a actualizar.
                    if (_docType.Contains("emitido"))
                    {
                        if (!rfcs.Any(x => x == doc.RFCReceptor)) // que solo me meta uno, no repetidos.
                            rfcs.Add(doc.RFCReceptor);
                    }
                    else if (_docType.Contains("recibido"))
                    {
                        if (!rfcs.Any(x => x == doc.RFC))
                            rfcs.Add(doc.RFC);
                    }

                }
            });

            #region apply to rfc
            if (model.ReplyRfc)
            {
                /*
                 * Objetivo, es actualizar todos los Procesos, Rspnsable, Referencia y observaciones que tenga el mismo RFC
                 * de lo que esta en contexto en ese momento
                 * 
                 * pero esto no debe utilizar el tikeado que se utilizo arriba. Y para todos los pasos de actualizacion. 
                 */

                _filterReceiptList.ForEach(doc =>
                {
                    bool update = false;
                    if (_docType.Contains("emitido"))
                    {
                        if (rfcs.Any(x => x == doc.RFCReceptor))
                        {
                            update = true;
                        }
                    }
                    else if (_docType.Contains("recibido"))
                    {
                        if (rfcs.Any(x => x == doc.RFC))
                        {
                            update = true;
                        }
                    }

                    if (update)
                    {
                        switch (model.Option)
                        {
                            case 2: // Proceso
                                doc.Process = model.Process;
                                break;
                            case 3: // Responsable
                                doc.Responsable = model.Responsable;
                                break;
                            case 4: // Referencia
                                doc.Reference = model.Reference;
                                break;
                            case 5: // Observaciones
                                doc.Observations = model.Observations;
                                break;
                        }
                    }

                });
            }
            #endregion

        }

        /// <summary>
        /// Counts checked receipts in the current filtered list only.
        /// </summary>
        [WebMethod(true)]
        public static int CheckedItems()
        {
            return _filterReceiptList.Count(x => x.Checked);
        }

        /// <summary>
        /// Check checked documents in current dataTable page -> return false if there is mismatching RFCs from the logged company
        /// </summary>
        /// <returns></returns>
        [WebMethod(true)]
        public static bool MismatchRfc()
        {
            // The company RFC is lowered but not trimmed, while each receipt's RFC is lowered and
            // trimmed before the comparison.
            string tempCompany = _currentCompanyRfc.ToLower();
            if (_docType.Contains("emitido"))
            {
                // Returns true when any checked issued receipt has an issuer RFC other than the
                // company's; for received documents the receiver RFC is compared instead, and any
                // other document type returns false.
                return _filterReceiptList.Any(x => x.Checked && x.RFC.ToLower().Trim() != tempCompany);
            }
            else if (_docType.Contains("recibido"))
            {
                return _filterReceiptList.Any(x => x.Checked && x.RFCReceptor.ToLower().Trim() != tempCompany);
            }

            return false;
        }
        #endregion

        #region summary
        [WebMethod(true, TransactionOption = System.EnterpriseServices.TransactionOption.RequiresNew)]
        public static ImportSummary GetSummary()
        {
            // Returns the static import summary shared by all users.
            return _importSummary;
        }

        [WebMethod(true, TransactionOption = System.EnterpriseServices.TransactionOption.RequiresNew)]
        public static LoadingSummary GetLoadingSummary()
        {
            // Polled by the client during a background load; IsFinishedSATReceipt, Response and
            // Error are filled in by the task.
            return _loadingSummary;
        }
        #endregion

        #endregion 
        #endregion

        #region Manage server execution
        #region Definition classes
        [Serializable]
        [System.Runtime.Serialization.DataContract]
        public class DetailsTable
        {
            [System.Runtime.Serialization.DataMember]
            public string Fecha_emision { get; set; }

            [System.Runtime.Serialization.DataMember]
            public string Estado { get; set; }

            [System.Runtime.Serialization.DataMember]
            public string Fecha_Cancelacion { get; set; }

            [System.Runtime.Serialization.DataMember]
            public string Origen { get; set; }

            [System.Runtime.Serialization.DataMember]
            public string Tipo { get; set; }

            [System.Runtime.Serialization.DataMember]
            public string RFC { get; set; }

            [System.Runtime.Serialization.DataMember]
            public decimal Total { get; set; }

            [System.Runtime.Serialization.DataMember]
            public string UUID { get; set; }

            [System.Runtime.Serialization.DataMember]
            public string Descargado { get; set; }

            [System.Runtime.Serialization.DataMember]
            public string ver_mas { get; set; }

            [System.Runtime.Serialization.DataMember]
            public string Process { get; set; }

            [System.Runtime.Serialization.DataMember]
            public string Responsable { get; set; }
            [System.Runtime.Serialization.DataMember]
            public string Reference { get; set; }
            [System.Runtime.Serialization.DataMember]
            public string Observations { get; set; }
        }

        /// <summary>
        /// Import progress counters; InitializeDataTable sets them all to zero with IsFinished
        /// false.
        /// </summary>
        public class ImportSummary // progress
        {
            public bool IsFinished { get; set; }
            public int NewDocsCounter { get; set; }
            public int ChangedDocsCounter { get; set; }
            public int ErrorDocsCounter { get; set; }
            public int DocsWithoutXmlCounter { get; set; }
            public int NotSentDocsCounter { get; set; }

            /// <summary>
            /// To add additional information about the import to the Summary in JS -> downloadCard
            ///<para>This allows to repeat the ADD like the Desktop in case of a communication error</para>
            /// </summary>
            public string AdditionalMessage { get; set; }

            /// <summary>
            /// Obtained total docs retrieved by the C# Lib -> this only counts REAL documents -> if XML is not available its not counted
            ///<para> To request metadata in JS -> downloadCard</para>
            /// </summary>
            public int TotalDocs { get; set; }
        }

        /// <summary>
        /// Request body for the check and metadata methods: UUID and Checked serve CheckSingleItem,
        /// while Option, the four text fields and ReplyRfc serve UpdateMetadata.
        /// </summary>
        public class UpdateItemModel
        {
            public int Option { get; set; }
            public string UUID { get; set; }
            public bool Checked { get; set; }
            public string Process { get; set; }
            public string Responsable { get; set; }
            public string Reference { get; set; }
            public string Observations { get; set; }
            public bool ReplyRfc { get; set; } // responder a los demas
        }

        /// <summary>
        /// Row shape read back from the client for the Excel export; it mirrors DetailsTable except
        /// that Total is text, which FormatAsCurrency parses.
        /// </summary>
        public class Invoice
        {
            public string Fecha_emision { get; set; }
            public string Estado { get; set; }
            public string Fecha_Cancelacion { get; set; }
            public string Origen { get; set; }
            public string Tipo { get; set; }
            public string RFC { get; set; }
            public string Total { get; set; }
            public string UUID { get; set; }
            public string Descargado { get; set; }
            public string ver_mas { get; set; }
            public string Process { get; set; }
            public string Responsable { get; set; }
            public string Reference { get; set; }
            public string Observations { get; set; }
        }

        #endregion
        #region Manage exceptions
        private static void ManageUIException(Exception ex)
        {
            try
            {
                string SCode = null, SMsg = null;
                if (ex is IxreNex.Logger.InternalException)
                {
                    //Se genero una excepción controlada
                    IxreNex.Logger.InternalException intEx = ex as IxreNex.Logger.InternalException;
                    SCode = intEx.code.ToString();
                    SMsg = intEx.msg;
                }
                else
                {
                    //No es una excepcion controlada
                    SCode = 1100.ToString();
                    SMsg = "Error no controlado";
                }
            }
            catch (Exception exUI)
            {
            }
        }
        #endregion
        #endregion
        #region button tools
        protected void lbtVisor_Click(object sender, EventArgs e)
        {
        }
        #endregion
        #region Private fields
        /// <summary>
        /// Static and public, so one value is shared by all users; OpenBitacora builds the log
        /// folder path from it.
        /// </summary>
        public static string _rfcaddsql;
        /// <summary>
        /// Written by the background load task with the manager's count of documents that already
        /// exist.
        /// </summary>
        public static int _existsADD = 0;
        /// <summary>
        /// Path of the last log copy opened; null or empty means the next OpenBitacora creates a
        /// new copy.
        /// </summary>
        private static string _lastBitacora = null;
        /// <summary>
        /// Static and shared by all users; Page_Load sets it to false, and when true, cancelled
        /// receipts are kept unchecked.
        /// </summary>
        private static bool _isLuceneStorage = false;
        /// <summary>
        /// Per-user load type from Page_Load, such as "satrecibidos"; null or empty when
        /// TypeDocument was not a number from 1 to 6.
        /// </summary>
        private static string _docType
        {
            get { return HttpContext.Current.Session["DocType"] as string; }
            set { HttpContext.Current.Session["DocType"] = value; }
        }
        private static int _totalNewADD = 0;
        /// <summary>
        /// Per-user company RFC from the query string; read by GetCompanyRFC and MismatchRfc.
        /// </summary>
        private static string _currentCompanyRfc
        {
            get { return HttpContext.Current.Session["CurrentCompanyRfc"] as string; }
            set { HttpContext.Current.Session["CurrentCompanyRfc"] = value; }
        }
        #endregion

        #region Public fields
        public bool HidesLastADDLoading = false;

        /// <summary>
        /// Lets the page markup read the shared Lucene storage flag.
        /// </summary>
        public bool IsLuceneStorage
        {
            get
            {
                return _isLuceneStorage;
            }
        }
        #endregion

        #region Properties
        public string DownloadProvider { get; set; }
       
        #endregion
    }
}
