/*
 * Code-behind for a page that lists receipts for one company and lets client script classify, send
 * and export them. Page_Load runs once per visit and reads the query string. It stores the company
 * Guid and the load permission in session, and passes the receipt type to the shared manager. The
 * static web methods have session enabled and read those same session values, so they depend on
 * Page_Load having run earlier in that session. The manager instance is static, so every request
 * and every user works through the same object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class Classifier : System.Web.UI.Page
{
    /// <summary>
    /// Objeto que permite consultar capas de negocio
    /// </summary>
    private static IxreNex.ADD.IADDManager addManager = new IxreNex.ADD.ADDManager();

    /// <summary>
    /// Obtiene o establece el Guid de la compañia a consultar
    /// </summary>
    public static string GuidCompany
    {
        // Returns null when the key is missing or holds something other than a string.
        get { return HttpContext.Current.Session["GuidCompany"] as string; }
        set { HttpContext.Current.Session["GuidCompany"] = value; }
    }

    /// <summary>
    /// Establece si se puede consultar documentos
    /// </summary>
    private static bool CanLoadDocuments
    {
        // Casting to bool? and comparing with true makes a missing key, a non-bool value or false
        // all read as false.
        get { return HttpContext.Current.Session["CanLoadDocuments"] as bool? == true; }
        set { HttpContext.Current.Session["CanLoadDocuments"] = value; }
    }

    /// <summary>
    /// Set during the first load to one of four type keys, or left empty when the type is unknown.
    /// </summary>
    public string LoadType { get; set; }

    public string SN { get; set; }

    /// <summary>
    /// Evento que se dispara al cargar la página
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Any exception is swallowed, so a failure part way through leaves the later steps undone,
        // such as setting SN and CanLoadDocuments.
        try
        {
            // Runs only on the first GET, so postbacks keep the session values and labels set
            // here.
            if (this.IsPostBack == false)
            {
                string guidCompany = Request["GuidCompany"];
                string canLoadDocuments = Request["CanLoadDocuments"];
                string type = Request["TypeDocument"];

                int typeReceipt = 0;

                // The manager session is initialised before SetType and the company lookups below
                // use it.
                addManager.InitSession();

                LoadType = "";

                // A non-numeric TypeDocument skips this block, so LoadType stays empty and SetType
                // is not called.
                if (int.TryParse(type, out typeReceipt))
                {
                    if (typeReceipt == 1)
                    {
                        LoadType = "satemitidos";
                        page_title.InnerText = "Comprobantes emitidos descargados del SAT";
                    }
                    else if (typeReceipt == 2)
                    {
                        LoadType = "satrecibidos";
                        page_title.InnerText = "Comprobantes recibidos descargados del SAT";
                    }
                    else if (typeReceipt == 3)
                    {
                        LoadType = "localemitidos";
                        page_title.InnerText = "Comprobantes emitidos locales";

                    }
                    else if (typeReceipt == 4)
                    {
                        LoadType = "localrecibidos";
                        page_title.InnerText = "Comprobantes recibidos locales";
                    }
                    else
                    {
                        // Any number other than 1 to 4 shows this prompt title but is still passed
                        // to SetType below.
                        page_title.InnerText = "Seleccione una opción de carga de comprobantes";
                    }

                    addManager.SetType(typeReceipt);
                }

                // Guid.Parse throws on malformed text, and the outer catch then ends the load
                // silently; an all-zero Guid is ignored without changing the session.
                if (string.IsNullOrEmpty(guidCompany) == false && Guid.Empty != Guid.Parse(guidCompany))
                {
                    GuidCompany = guidCompany;
                    var companies = addManager.GetCompanies();
                    if (companies != null)
                    {
                        // Ids are compared as plain strings, so the request value must match the
                        // company Id text exactly, including case and dashes.
                        var company = companies.Where(p => p.Id == GuidCompany).FirstOrDefault();
                        string companyName= company.Name;
                        // Turns an encoded "&amp;" back into "&" both for the visible label and
                        // for its tooltip.
                        lblCompany.InnerHtml = " - " + companyName.Replace("&amp;", "&");
                        lblCompany.Attributes.Add("title", companyName.Replace("&amp;", "&"));
                    }
                }

                SN = addManager.GetSerialNumber();

                if (string.IsNullOrEmpty(canLoadDocuments) == false)
                {
                    // bool.Parse accepts "true" or "false" in any case; other text throws and the
                    // outer catch keeps the earlier session value.
                    Classifier.CanLoadDocuments = bool.Parse(canLoadDocuments);
                }
                else
                {
                    Classifier.CanLoadDocuments = false;
                }
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Converts receipts into the 13-column string rows the client grid expects. The columns are a
    /// 1-based row number, checkbox HTML, date, serie, folio, issuer markup, receiver markup, the
    /// formatted total, the four classification fields and the UUID.
    /// </summary>
    private static List<string[]> convertSAATReceiptToList(List<IxreNex.ADD.Entities.SATReceipt> satReceiptList)
    {
        List<string[]> list = new List<string[]>();
        // The lambda captures this counter, so the first row is "1" with checkbox id add_1, the
        // second "2" with add_2, and so on.
        int x = 1;
        satReceiptList.ForEach(i =>
        {
            // Total uses N2 with the current culture, for example 1234.5 becomes "$1,234.50" under
            // en-US. Empty classification fields show "- - -", while null values pass through
            // unchanged.
            string[] rec = { x.ToString(),
                             "<div style='width:100%; text-align:center; font-size:0.85em;'>" +
                             "<input id='add_" + x.ToString() + "' type='checkbox' name='add-checkbox' data-size='small' />" +
                             "</div>",
                             i.Date,
                             i.Serie,
                             i.Folio,
                             "<span class='RFC'>" + i.RFC + "</span>" + "<br>" + "<span class='SocialReason'>" + i.SocialReason + "</span>",
                             "<span class='RFCReceptor'>" + i.RFCReceptor + "</span>" + "<br>" + "<span class='SocialReasonReceptor'>" + i.SocialReasonReceptor + "</span>",
                             "$" + i.Total.ToString("N2"),
                             i.Process == "" ? "- - -" : i.Process,
                             i.Responsable == "" ? "- - -" : i.Responsable,
                             i.Reference == "" ? "- - -" : i.Reference,
                             i.Observations == "" ? "- - -" : i.Observations,
                             i.UUID.ToString().Replace("-","")
            };
            x++;
            list.Add(rec);
        });
        return list;
    }

    /// <summary>
    /// Obtiene los comprobantes descargados de SAT
    /// </summary>
    /// <returns>Lista de los comprobantes</returns>
    [System.Web.Services.WebMethod(true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static IxreNex.ADD.Entities.SATReceiptResponse GetDownloadedSATReceipt2()
    {
        // Without load permission the client receives an empty row list and no message, and the
        // manager is not called.
        if (!Classifier.CanLoadDocuments)
        {
            return new IxreNex.ADD.Entities.SATReceiptResponse()
            {
                SATReceipts = new List<string[]>()
            };
        }

        IxreNex.ADD.Entities.SATReceiptResult result = new IxreNex.ADD.Entities.SATReceiptResult();

        // The instance created above is replaced by whatever the manager returns, which can be
        // null.
        result = addManager.GetSATReceipts(Classifier.GuidCompany);

        if (result != null && result.SATReceipts != null && result.SATReceipts.Count > 0)
        {
            return new IxreNex.ADD.Entities.SATReceiptResponse()
            {
                SATReceipts = convertSAATReceiptToList(result.SATReceipts),
                Message = result.Message.ToString()
            };
        }

        // With no receipts the manager's message is still passed on, or an empty string when there
        // is no result at all.
        return new IxreNex.ADD.Entities.SATReceiptResponse()
        {
            SATReceipts = new List<string[]>(),
            Message = result != null ? result.Message.ToString() : string.Empty
        };
    }

    /// <summary>
    /// Obtiene los ultimos comprobantes cargados al ADD de la util
    /// </summary>
    /// <returns>Lista de los comprobantes cargados</returns>
    [System.Web.Services.WebMethod(true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static List<string[]> GetLatestLoadADD()
    {
        // Returns rows in the same shape as GetDownloadedSATReceipt2, but does not check
        // CanLoadDocuments.
        var list = addManager.GetLatestUpload(Classifier.GuidCompany);

        return convertSAATReceiptToList(list);
    }

    [System.Web.Services.WebMethod(true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static bool ValidateRFCOwnership(IxreNex.ADD.Entities.SATReceipt[] list)
    {
        var receipts = list.ToList();
        // Short-circuits, so an empty array returns false without asking the manager.
        return (receipts != null && receipts.Count() > 0 && addManager.ValidateRFCOwnership(receipts, Classifier.GuidCompany));
    }

    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    [System.Web.Services.WebMethod(true)]
    public static string GetCompanyRFC()
    {
        // Uses the company Guid from session, which is null if Page_Load never stored one.
        return addManager.GetCompanyRFC(Classifier.GuidCompany);
    }

    /// <summary>
    /// Envia los XML's al ADD
    /// </summary>
    /// <param name="list">Lista de los comprobantes a exportar</param>
    [System.Web.Services.WebMethod(true)]
    public static void SendToADD(IxreNex.ADD.Entities.SATReceipt[] list)
    {
        var receipts = list.ToList();

        if (receipts != null && receipts.Count() > 0)
        {
            try
            {
                // The list is passed by ref, so SaveLatestUpload below receives whatever list
                // SaveDocumentADD leaves in the variable.
                addManager.SaveDocumentADD(ref receipts, Classifier.GuidCompany);

                try
                {
                    // A failure here is ignored, so the send still completes once the documents
                    // themselves were saved.
                    addManager.SaveLatestUpload(receipts, Classifier.GuidCompany);
                }
                catch (Exception)
                {
                }
            }
            catch (Exception x)
            {
                // The real exception is logged here, and only a generic message goes back to the
                // client.
                IxreNex.Logger.Logger.WriteLog(IxreNex.Logger.LoggerType.ERROR, "A ocurrido un error al cargar al ADD, por favor intente de nuevo mas tarde o contacte a soporte técnico.", System.Reflection.MethodBase.GetCurrentMethod(), x);
                throw new Exception("A ocurrido un error al cargar al ADD, por favor intente de nuevo mas tarde o contacte a soporte técnico.");
            }
        }
        else
            throw new Exception("Es necesario seleccionar al menos un registro para cargar al ADD.");

    }

    /// <summary>
    /// Obtiene los procesos
    /// </summary>
    /// <returns>Lista de ListItem</returns>
    protected static List<ListItem> GetProcesses()
    {
        // Any failure yields an empty list so the caller never receives an exception.
        try
        {
            return addManager.GetProcesses();
        }
        catch
        { }
        return new List<ListItem>();
    }

    /// <summary>
    /// Obtiene los responsables
    /// </summary>
    /// <returns>Lista de ListItem</returns>
    protected static List<ListItem> GetResponsables()
    {
        try
        {
            if (string.IsNullOrEmpty(Classifier.GuidCompany) == false)
            {
                return addManager.GetResponsables(Classifier.GuidCompany, false);
            }
        }
        catch
        { }

        // Used when no company is in session or the lookup fails, giving the list a single
        // placeholder with value "0".
        return new List<ListItem>() { new ListItem() { Text = "- - -", Value = "0" } };
    }

    /// <summary>
    /// Obtiene las compañias vinculadas al usuario
    /// </summary>
    /// <returns>Lista de comprañias</returns>
    protected static List<IxreNex.ADD.Entities.Company> GetCompanies()
    {
        try
        {
            return addManager.GetCompanies();
        }
        catch
        { }

        return new List<IxreNex.ADD.Entities.Company>();
    }

    /// <summary>
    /// Exporta la listsa de comprobantes en Excel
    /// </summary>
    /// <param name="list">Lista de comprobantes</param>
    /// <returns>Ruta relativa del excel</returns>
    [System.Web.Services.WebMethod(true)]
    public static string ExportToExcel(IxreNex.ADD.Entities.SATReceipt[] list)
    {
        // Excel interop starts Excel on the machine running the page, so creation fails where
        // Excel is not installed.
        Microsoft.Office.Interop.Excel.Application excel = null; //Applicación Excel
        string path = addManager.GetTempDirectory();
        string relativePath = "";

        try
        {
            // A failure to create Excel is reported as the message below instead of the COM error.
            excel = new Microsoft.Office.Interop.Excel.Application();
        }
        catch (Exception)
        {
            throw new Exception("Es necesario tener instalado Microsoft Excel.");
        }

        try
        {
            //Agregar nuevo workbook/libro/doc de excel
            excel.Application.Workbooks.Add(Type.Missing);

            // Excel cell indexes are 1-based; headers go in row 1.
            int row = 1;

            //Escribir los headers de las columnas

            excel.Cells[row, 1] = "FECHA";
            excel.Cells[row, 2] = "RFC EMISOR";
            excel.Cells[row, 3] = "RAZÓN SOCIAL EMISOR";
            excel.Cells[row, 4] = "RFC RECEPTOR";
            excel.Cells[row, 5] = "RAZÓN SOCIAL RECEPTOR";
            excel.Cells[row, 6] = "TOTAL";
            excel.Cells[row, 7] = "PROCESO";
            excel.Cells[row, 8] = "RESPONSABLE";
            excel.Cells[row, 9] = "REFERENCIA";
            excel.Cells[row, 10] = "OBSERVACIONES";
            excel.Cells[row, 11] = "UUID";

            // Data starts at row 3, so row 2 stays blank.
            row = 3;

            foreach (var receipt in list)
            {
                // Each receipt fills one row in the same column order as the headers.
                excel.Cells[row, 1] = receipt.Date.ToString();
                excel.Cells[row, 2] = receipt.RFC.ToString();
                excel.Cells[row, 3] = receipt.SocialReason.ToString();
                excel.Cells[row, 4] = receipt.RFCReceptor.ToString();
                excel.Cells[row, 5] = receipt.SocialReasonReceptor.ToString();
                excel.Cells[row, 6] = receipt.Total.ToString();
                excel.Cells[row, 7] = receipt.Process.ToString();
                excel.Cells[row, 8] = receipt.Responsable.ToString();
                excel.Cells[row, 9] = receipt.Reference.ToString();
                excel.Cells[row, 10] = receipt.Observations.ToString();
                excel.Cells[row, 11] = receipt.UUID.ToString();

                row++;
            }

            //Guardar el archivo
            path = getPathExcel(path);
            // The name uses day, month, year, 12-hour hour and minute with no AM/PM marker.
            // Exports made in the same minute, or twelve hours apart, share a name.
            relativePath = path + "\\Comprobantes_" + DateTime.Now.ToString("dd_MM_yyyy_hh_mm") + ".xlsx";
            // Collapses a doubled backslash that the join can produce when the folder already ends
            // with one.
            relativePath = relativePath.Replace("\\\\", "\\");
            // SaveCopyAs writes a copy, and marking the workbook as saved lets Quit close Excel
            // without a save prompt.
            excel.ActiveWorkbook.SaveCopyAs(relativePath);
            excel.ActiveWorkbook.Saved = true;
            excel.Quit();

            // Despite the variable name, this is the full path on disk.
            return relativePath;
        }
        catch (Exception)
        {
            // A bare throw rethrows the original exception with its stack trace.
            throw;
        }
    }

    /// <summary>
    /// Ignores its argument and always returns the fixed folder, creating it if it does not exist.
    /// </summary>
    private static string getPathExcel(string path)
    {
        path = @"C:\SyvaTecExcel";

        if (!System.IO.Directory.Exists(path))
        {
            System.IO.Directory.CreateDirectory(path);
        }

        return path;
    }

    /// <summary>
    /// Obtiene las empresas a las que el usuario tiene permisos
    /// </summary>
    /// <returns></returns>
    [System.Web.Services.WebMethod(true)]
    [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
    public static string regetCompanies()
    {
        // Builds one HTML button per company for the selection dialog shown on the client.
        List<IxreNex.ADD.Entities.Company> comp = addManager.GetCompanies();
        // {0} appears twice, so the company Id becomes both the button id and the second text
        // line. For Id "abc" and Name "X" this gives id="abc" and text X<br>abc.
        string button = "<button onclick=\"bootbox.hideAll();\" class=\"btn btn-primary btn-company\" id=\"{0}\">{1}<br>{0}</button>";
        string final = "";

        foreach (IxreNex.ADD.Entities.Company c in comp)
        {
            // String.Replace swaps every occurrence of each placeholder.
            final += button.Replace("{0}", c.Id).Replace("{1}", c.Name);
        }

        // Returns an empty string when the user has no companies.
        return final;
    }
}
