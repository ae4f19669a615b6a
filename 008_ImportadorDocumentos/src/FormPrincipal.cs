/*
 * Runs a document import for one company from a Windows form. The user picks a company, or the
 * paths arrive through Globales; then a source, either the SECUDOC.DB file or a folder; then a log
 * file. btn_Procesar_Click starts a chain of BackgroundWorker stages, and each stage's
 * RunWorkerCompleted handler checks Globales.gError before starting the next. The chain is an
 * optional table conversion, then extraction or folder loading, search, batched upload and
 * association, first for emitted documents (vCargoEmitidos false) and then for received ones,
 * ending with the not-found report. Progress counters are kept in Registros.xml so an interrupted
 * run can be resumed or restarted.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Microsoft.Win32;
using System.Security.Cryptography;
using System.Diagnostics;
using DSLCommon;
using SaciEntities.Sessions;
using SaciEntities.Sessions.Etc;
using System.Net.NetworkInformation;
using ConfigurationManagement;
using System.Data.SQLite;
using System.Data;
using System.Threading.Tasks;
namespace Importador_Documentos
{
    public partial class FormPrincipal : Form
    {
        /// <summary>
        /// Column positions of the company name and data path in the SELECT built in LlenaCombo;
        /// position 0 is cidempresa and is not read.
        /// </summary>
        private const int k_CampoNombre_Mgw00001 = 1;
        private const int k_CampoRuta_Mgw00001 = 2;
        /// <summary>
        /// Column positions of the company id and RFC in the one-row query that CreaSesion runs
        /// against the company database.
        /// </summary>
        private const int k_CampoIdEmpresa_Param = 0;
        private const int k_CampoRFCEmpresa_Param = 1;
        /// <summary>
        /// Selectors for ObtieneRutaSistema; each one picks a registry key pair and a value name.
        /// k_Britevex_SDKVersion returns the version string itself rather than a directory, so no
        /// trailing backslash is added for it.
        /// </summary>
        private const int k_AdminPAQ = 1;
        private const int k_Comercial = 2;
        private const int k_Britevex_SDK = 3;
        private const int k_Britevex_SDKVersion = 4;
        /// <summary>
        /// Lowest SDK version, after backgroundWorkerAsociaDocumentos_DoWork turns the registry
        /// string into a double, at which AsociaDocumentos receives true.
        /// </summary>
        private const double k_Britevex_SDKVersionCompatible = 7.3;
        private const int k_Facturacion = 5;
        private const int k_FacturaElectronica = 6;
        /// <summary>
        /// Prefix of the default log name; the full name is this prefix, the current date formatted
        /// as yyyyMMdd, and ".bit".
        /// </summary>
        private const string k_Nombre_Archivo_Bit = "Importar_Secudoc_";
        /// <summary>
        /// Progress file kept in the company directory; it stores current and total record counters
        /// for emitted and received documents so that a later run can resume.
        /// </summary>
        private const string k_Archivo_Registros = "Registros.xml";
        /// <summary>
        /// Message kinds for Muestra_Mensaje: clear the panel, error with icon, warning without
        /// icon.
        /// </summary>
        private const int k_Mensaje_Limpiar = 0;
        private const int k_Mensaje_Error = 1;
        private const int k_Mensaje_Advertencia = 2;
        /// <summary>
        /// Batch size for uploads in backgroundWorkerCargaDocumentosDSL_DoWork; the persisted
        /// counter advances by this amount for each full batch.
        /// </summary>
        private const int k_VueltaCargados = 500;
        /// <summary>
        /// One flag per stage. It tells that stage's ProgressChanged handler whether the first
        /// report, which carries the total item count in ProgressPercentage and sets the bar
        /// maximum, has already arrived; later reports only advance the bar. All flags are cleared
        /// at the start of each run.
        /// </summary>
        private bool vProgresoBusca = false;
        private bool vProgresoExtrae = false;
        private bool vProgresoAgregaATablaSecudoc = false;
        private bool vProgresoAsocia = false;
        private bool vProgresoEscribeNoEncontrados = false;
        private bool vProgresoConvierteTablasContaBan = false;
        /// <summary>
        /// False while the emitted-documents phase runs and true during the received-documents
        /// phase; the search, upload and association stages read it to pick the "Emitido" or
        /// "Recibido" branch.
        /// </summary>
        private bool vCargoEmitidos;
        /// <summary>
        /// Progress window for the current run, created anew by btn_Procesar_Click and disposed by
        /// Cierra_Barra_Avance; its vPausa flag is how the user stops a run.
        /// </summary>
        private FormBarraAvance vBarraAvance;
        private ManejoArchivoDBF vTablaDBF;
        /// <summary>
        /// Parallel to the combo items: entry i holds the data path of combo item i, so
        /// SelectedIndex indexes this list directly.
        /// </summary>
        private List<DatosCombo> vDatosCombo;
        /// <summary>
        /// In-memory copy of Registros.xml, loaded when the file exists in Secudoc mode or rebuilt
        /// by newProccess.
        /// </summary>
        private XDocument vXmlRegistros;
        /// <summary>
        /// Set by VerificaBotonPausa; every RunWorkerCompleted handler returns at once when it is
        /// true, so no further stage starts after the user stops.
        /// </summary>
        private bool vDetuvoUsuario = false;
        /// <summary>
        /// Cleared by actualDocs when the Secudoc document count differs from the count recorded by
        /// the previous run, which makes a resume refuse to go on.
        /// </summary>
        private bool vCanContinue = true;

        /// <summary>
        /// The directory controls start disabled because the Secudoc radio button starts checked.
        /// For system ids 11, 201 or 202 with a company path in Globales.gStrRutaEmpresaCodebase,
        /// the Secudoc, Registros.xml and dated log paths come from that path and the combo is not
        /// filled. Otherwise LlenaCombo lists the companies, and its selection sets those paths.
        /// </summary>
        public FormPrincipal()
        {
            InitializeComponent();
            this.text_Directorio.Enabled = false;//para deshabilitar el campo text_Directorio
            this.btn_f3_Directorio.Enabled = false;//para deshabilitar el campo btn_f3_Directorio
            if (Globales.gIdSistemaActual == 11 || Globales.gIdSistemaActual == 201 || Globales.gIdSistemaActual == 202)
            {//para identificar que el proceso se ejecuta desde la importacion del addin.
                if (Globales.gStrRutaEmpresaCodebase != "")
                {//para identificar que la importacion del addin no es desde el acceso directo del escritorio.
                    this.comboEmpresasAdmin.Enabled = false; //para inhabilitar el comboBox de empaseAdmin
                    this.text_Secudoc.Text = Globales.gStrRutaEmpresaCodebase + "\\SECUDOC.DB";//para obtener la ruta de secudoc.db enviada desde el aadin
                    Globales.gRutaArchivoRegistros = Globales.gStrRutaEmpresaCodebase + "\\" + k_Archivo_Registros;//para obtener la ruta del archivo Registros.xml
                    DateTime vDateTime = DateTime.Now;
                    this.text_Bitacora.Text = Globales.gStrRutaEmpresaCodebase + "\\" + k_Nombre_Archivo_Bit + vDateTime.ToString("yyyyMMdd") + ".bit"; //para obtener la ruta de la bitacora para generarla.
                }
                else { LlenaCombo(); }
            }
            else { LlenaCombo(); } //para llenar el combo con las empresas instaladas.
            // For system 202 with a supplied company path, the form hides and runs the import at
            // once with null sender and arguments;
            // backgroundWorkerEscribeDocumNoEncontrados_RunWorkerCompleted closes the form at the
            // end in the same case.
            if (Globales.gIdSistemaActual == 202 && Globales.gStrRutaEmpresaCodebase != "")
            {
                this.Visible = false;
                this.btn_Procesar_Click(null, null);
           }
        }

        private void btn_Cerrar_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Validates the log path, settles the company path, resets per-run state, loads or creates
        /// Registros.xml, writes the log header and starts the first worker. The first stage
        /// depends on the system id, the source radio button and the persisted counters. Every
        /// later stage is started by the previous stage's RunWorkerCompleted handler.
        /// </summary>
        private void btn_Procesar_Click(object sender, EventArgs e)
        {
            // The log path is the only field checked here; when it is empty the click returns
            // before any state changes.
            if (this.text_Bitacora.Text == "")
            {
                Muestra_Mensaje("Debes especificar una ruta para la Bitácora", k_Mensaje_Error);
                return;
            }

            if (Globales.gIdSistemaActual == 11 || Globales.gIdSistemaActual == 201 || Globales.gIdSistemaActual == 202)
            {//para identificar que el proceso se ejecuta desde la importacion del addin.
                if (Globales.gStrRutaEmpresaCodebase == "")
                { //para identificar que la importacion del addin no es desde el acceso directo del escritorio.
                    // In this branch the company path comes from the combo selection, through the
                    // parallel vDatosCombo list.
                    Globales.gStrRutaEmpresaCodebase = vDatosCombo.ElementAt(this.comboEmpresasAdmin.SelectedIndex).vRuta;
                }
            }
            // Per-run reset: a new progress window, all first-report flags and the stop flag
            // cleared, and no XML loaded yet.
            vBarraAvance = new FormBarraAvance();
            vProgresoBusca = false;
            vProgresoExtrae = false;
            vProgresoAgregaATablaSecudoc = false;
            vProgresoAsocia = false;
            vProgresoEscribeNoEncontrados = false;
            vProgresoConvierteTablasContaBan = false;
            vDetuvoUsuario = false;
            vXmlRegistros = null;
            // Computed from the counters that an earlier run in this process left in Globales,
            // before Registros.xml is read; for example, 300 of 300 emitted sets it true.
            // newProccess and reiniciaProceso later force it false, and the Secudoc branches below
            // may set it again.
            if (Globales.gRegistroActualEmitidos == Globales.gTotalRegistrosEmitidos && Globales.gTotalRegistrosEmitidos > 0)
            {
                vCargoEmitidos = true;
            }
            else
            {
                vCargoEmitidos = false;
            }

            Globales.gError = "";
            this.Muestra_Mensaje("", k_Mensaje_Limpiar);
            // A fresh list collects the documents found by the search stage; the upload stage
            // slices it into batches.
            Globales.gListaDocumentos = null;
            Globales.gListaDocumentos = new List<UploadDocument> { };

            //Valida que la sesión no es nula.
            if (Globales.gSesion == null) { this.CreaSesion(); }
                
            //Se valida que no haya ocurrido un error
            if (Globales.gSesion != null)
            {
                // The main form is disabled while workers run; Cierra_Barra_Avance or
                // cancelaProceso enable it again. If CreaSesion returned early, gSesion is still
                // null, nothing in this block runs and the error it displayed stays on screen.
                vBarraAvance.Visible = true;
                vBarraAvance.ValorProcentaje = 0;
                this.Enabled = false;

                //Se asignan las propiedades necesarias a los componentes de tipo background.
                this.backgroundWorkerBuscaDocumentos.WorkerReportsProgress = true;
                // Progress reporting must be on for the ProgressChanged handlers to fire.
                this.backgroundWorkerCargaDocumentosDSL.WorkerReportsProgress = true;
                this.backgroundWorkerExtraeSecudoc.WorkerReportsProgress = true;
                this.backgroundWorkerAgregaATablaSecudoc.WorkerReportsProgress = true;
                this.backgroundWorkerAsociaDocumentos.WorkerReportsProgress = true;
                this.backgroundWorkerEscribeDocumNoEncontrados.WorkerReportsProgress = true;
                this.backgroundWorkerConvierteTablasContaBan.WorkerReportsProgress = true;
                

                // Cancellation support is needed because VerificaBotonPausa calls CancelAsync,
                // which throws on a worker that does not support it.
                this.backgroundWorkerBuscaDocumentos.WorkerSupportsCancellation = true;
                this.backgroundWorkerCargaDocumentosDSL.WorkerSupportsCancellation = true;
                this.backgroundWorkerExtraeSecudoc.WorkerSupportsCancellation = true;
                this.backgroundWorkerAgregaATablaSecudoc.WorkerSupportsCancellation = true;
                this.backgroundWorkerAsociaDocumentos.WorkerSupportsCancellation = true;
                this.backgroundWorkerEscribeDocumNoEncontrados.WorkerSupportsCancellation = true;
                this.backgroundWorkerConvierteTablasContaBan.WorkerSupportsCancellation = true;

                // Shared log path that every stage writes to through AdministracionArchivos.
                Globales.gRutaBitacora = this.text_Bitacora.Text;
                // Resume handling applies only in Secudoc mode and only when Registros.xml already
                // exists; otherwise the run starts from zero counters.
                if (AdministracionArchivos.ExisteArchivo(Globales.gRutaArchivoRegistros) && this.radioButtonSecudoc.Checked)
                {
                    vXmlRegistros = new XDocument();
                    vXmlRegistros = XDocument.Load(Globales.gRutaArchivoRegistros);
                    // The current and total counts for each phase are read from the Registros root
                    // element; they feed validateRegistros and the choice of starting worker
                    // below.
                    Globales.gRegistroActualEmitidos = Convert.ToInt32(vXmlRegistros.Element("Registros").Element("RegistroActualEmitido").Value);
                    Globales.gTotalRegistrosEmitidos = Convert.ToInt32(vXmlRegistros.Element("Registros").Element("TotalRegistrosEmitido").Value);
                    Globales.gRegistroActualRecibidos = Convert.ToInt32(vXmlRegistros.Element("Registros").Element("RegistroActualRecibido").Value);
                    Globales.gTotalRegistrosRecibidos = Convert.ToInt32(vXmlRegistros.Element("Registros").Element("TotalRegistrosRecibido").Value);
                    // The date shown in the restart and resume prompts.
                    Globales.gDateProcces = getDate();
                    // initial starts fresh. For incomplete and full the user is asked, and the
                    // click returns when the user declines, because the helpers have already
                    // closed the progress window and re-enabled the form.
                    switch (validateRegistros())
                    {
                        case proccessState.initial:
                            newProccess();
                            break;

                        case proccessState.incomplete:
                            if (!reProccessIncomplete()) { return; }
                            // Records a new start date. If the element exists, its value is
                            // rewritten in place; otherwise it is inserted as the first child and
                            // the whole file is rewritten from the in-memory document.
                            if (vXmlRegistros.Element("Registros").Element("FechaInicioImportacion") != null)
                            {
                                AdministracionArchivos.EscribeValorRegistros("FechaInicioImportacion", DateTime.Now.ToString("dd-MM-yyyy hh:mm:ss"), Globales.gRutaArchivoRegistros);
                            }
                            else
                            {
                                vXmlRegistros.Element("Registros").AddFirst(new XElement("FechaInicioImportacion", DateTime.Now.ToString("dd-MM-yyyy hh:mm:ss")));
                                AdministracionArchivos.EliminaArchivo(Globales.gRutaArchivoRegistros);
                                AdministracionArchivos.EscribirContenido(Globales.gRutaArchivoRegistros, vXmlRegistros.ToString());
                            }
                            break;

                        case proccessState.full:
                            if (!reProccessFull()) { return; }
                            break;

                        default:
                            break;
                    }
                }
                else
                {
                    this.newProccess();
                }
               
                // The combo is empty when the company path came from the caller, so the log then
                // names the path instead.
                if (this.comboEmpresasAdmin.Text != "")
                {
                    AdministracionArchivos.EscribirContenido(Globales.gRutaBitacora, "Empresa: " + this.comboEmpresasAdmin.Text + ". ");
                }
                else
                {//Para identificar que la importacin se realiza desde el acceso directo
                    AdministracionArchivos.EscribirContenido(Globales.gRutaBitacora, "Empresa: " + Globales.gStrRutaEmpresaCodebase + ". ");
                }
                AdministracionArchivos.EscribirBitácora(Globales.gRutaBitacora, "\r\nFecha y hora de ejecución: " + DateTime.Now.ToString() + "\r\n");
                // Systems 205 and 202 go straight to extraction or to the folder stage. Other
                // systems run the table conversion first, unless the Secudoc counters show an
                // earlier run.
                if (Globales.gIdSistemaActual == 205 || Globales.gIdSistemaActual == 202) //Comercial y Factura Electonica
                {

                    // Forces Secudoc mode for the hidden automatic run started from the
                    // constructor.
                    if (Globales.gIdSistemaActual == 202 && Globales.gStrRutaEmpresaCodebase != "")
                    {
                        this.radioButtonSecudoc.Checked = true;
                    }

                    if (this.radioButtonSecudoc.Checked)
                    {//se lee desde Secudoc
                        // The starting point comes from the counters. Zero emitted processed means
                        // extraction from scratch. All emitted processed means a jump to
                        // association, which handles emitted documents again and then moves on to
                        // received ones. Any partial count, such as 1000 of 1700, resumes at the
                        // search stage with vCargoEmitidos as computed above.
                        Globales.gTipoConversion = Values_tipoConversion.Secudoc;
                        //en caso de que no se haya ejecutado previamente esta importacion
                        if (Globales.gRegistroActualEmitidos == 0)
                        {
                            //extraemos los documentos del archivo SECUDOC
                            this.backgroundWorkerExtraeSecudoc.RunWorkerAsync(this.backgroundWorkerExtraeSecudoc);
                        }
                        else if ((Globales.gTotalRegistrosEmitidos == Globales.gRegistroActualEmitidos) && (Globales.gTotalRegistrosEmitidos > 0))
                        {

                            // Kept false so the association stage runs its emitted branch first;
                            // that stage's completion sets it to true.
                            vCargoEmitidos = false;
                            //si ya concluyó la convertacion de todos los documentos emitidos, procedo a trabajar con los documentos recibidos
                            this.backgroundWorkerAsociaDocumentos.RunWorkerAsync(this.backgroundWorkerAsociaDocumentos);
                        }
                        else
                        {
                            // The RunWorkerAsync argument is the worker itself, which the DoWork
                            // handler casts back from e.Argument.
                            this.backgroundWorkerBuscaDocumentos.RunWorkerAsync(this.backgroundWorkerBuscaDocumentos);
                        }
                    }
                    else
                    {//se lee desde Carpeta
                        // Folder mode first builds the Secudoc table from the files in
                        // text_Directorio, then continues at the search stage.
                        Globales.gTipoConversion = Values_tipoConversion.Carpeta;
                        //Genera Secudoc de Carpeta
                        this.backgroundWorkerAgregaATablaSecudoc.RunWorkerAsync(this.backgroundWorkerAgregaATablaSecudoc);
                    }
                }
                else//Premium
                {
                    if (this.radioButtonSecudoc.Checked)
                    {//PREMIUM Y SECUDOC
                        // Same three-way choice as above, except that a fresh run starts with the
                        // table conversion, whose completion continues to extraction.
                        Globales.gTipoConversion = Values_tipoConversion.Secudoc;
                        //en caso de que no se haya ejecutado previamente esta importacion
                        if (Globales.gRegistroActualEmitidos == 0)
                        {
                            //convertimos el archivo SECUDOC a sus respectivas tablas de conta y banco
                            this.backgroundWorkerConvierteTablasContaBan.RunWorkerAsync(this.backgroundWorkerConvierteTablasContaBan);
                        }
                        else if ((Globales.gTotalRegistrosEmitidos == Globales.gRegistroActualEmitidos) && (Globales.gTotalRegistrosEmitidos > 0))
                        {
                            vCargoEmitidos = false;
                            //si ya concluyó la convertacion de todos los documentos emitidos, procedo a trabajar con los documentos recibidos
                            this.backgroundWorkerAsociaDocumentos.RunWorkerAsync(this.backgroundWorkerAsociaDocumentos);
                        }
                        else
                        {
                            this.backgroundWorkerBuscaDocumentos.RunWorkerAsync(this.backgroundWorkerBuscaDocumentos);
                        }
                    }
                    else
                    {//PREMIUM Y CARPETA
                        Globales.gTipoConversion = Values_tipoConversion.Carpeta;
                        // In folder mode the conversion still runs first; its completion handler
                        // sees the Carpeta radio button and starts the folder stage.
                        this.backgroundWorkerConvierteTablasContaBan.RunWorkerAsync(this.backgroundWorkerConvierteTablasContaBan);
                        
                    }
                }
            }
        }

        /// <summary>
        /// This methods converts the "Registros.xml" date from string to DateTime.
        /// The "Registros.xml" contains the creation date for first time and the copy date once is replicated between computers.
        /// When the user tried to copy the file to other computers the "Registros.xml" takes the file date.
        /// </summary>
        /// <returns>DateTime</returns>
        private DateTime getDate()
        {
            // Both branches below replace this initial value.
            DateTime dateProcces = DateTime.Now;
            //Process shows the proccess call. For first time it takes the now sistem date.
            if (vXmlRegistros.Element("Registros").Element("FechaInicioImportacion") != null)
            {
                dateProcces = Convert.ToDateTime(vXmlRegistros.Element("Registros").Element("FechaInicioImportacion").Value);
            }
            //When "Registros.xml" is replicated but "FechaInicioImportacion" doesn't exists, then the filesystem date is taken.
            else
            {
                dateProcces = AdministracionArchivos.getFileCreatioDate(Globales.gRutaArchivoRegistros);
            }
            return dateProcces;
        }

        /// <summary>
        /// This method validate the Proccess State.
        /// </summary>
        /// <returns>proccessState</returns>
        private proccessState validateRegistros()
        {
            // Examples: totals of 0 and 0 give initial; 300 of 300 emitted and 120 of 120 received
            // give full; 300 of 300 and 50 of 120 give incomplete.
            if (Globales.gTotalRegistrosEmitidos == 0 && Globales.gTotalRegistrosRecibidos == 0)
            {
                return proccessState.initial;
            }
            else
            {
                if (lastExecutionFinish())
                {
                    return proccessState.full;
                }
                else
                {
                    return proccessState.incomplete;
                }
            }
        }

        /// <summary>
        /// This method creates a new "Registros.xml".
        /// </summary>
        private void newProccess()
        {
            // Builds the default document through AdministracionArchivos and overwrites the file,
            // then zeroes all four counters so that the branches in btn_Procesar_Click start with
            // extraction or conversion.
            vXmlRegistros = AdministracionArchivos.ConstruyeXmlRegistros();
            AdministracionArchivos.EscribirContenido(Globales.gRutaArchivoRegistros, vXmlRegistros.ToString());
            Globales.gRegistroActualEmitidos = 0;
            Globales.gTotalRegistrosEmitidos = 0;
            Globales.gRegistroActualRecibidos = 0;
            Globales.gTotalRegistrosRecibidos = 0;
            Globales.gDateProcces = DateTime.Now;
            vCargoEmitidos = false;
        }

        /// <summary>
        ///This method validates is de proccess are concluded.
        /// </summary>
        /// <returns>bool</returns>
        private bool lastExecutionFinish()
        {
            // Needs at least one phase to have records and both phases to be at their totals; a
            // phase with total 0 counts as finished only when its current counter is also 0.
            if ((Globales.gTotalRegistrosEmitidos > 0 || Globales.gTotalRegistrosRecibidos > 0) &&
                (Globales.gTotalRegistrosEmitidos == Globales.gRegistroActualEmitidos && Globales.gTotalRegistrosRecibidos == Globales.gRegistroActualRecibidos))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// This method reproccess the "Importacion" when the others were fulled.
        /// </summary>
        /// <returns>bool</returns>
        private bool reProccessFull()
        {
            bool result = false;
            // With Yes/No buttons the answer is one of the two. Yes restarts from zero and returns
            // true so the click continues; No cancels and returns false.
            DialogResult vResultIsFull = MessageBox.Show("Se detectó un archivo del proceso de importación con \nfecha de creación/copiado de " + Globales.gDateProcces.ToString("dd-MM-yyyy hh:mm:ss") + " \nen la ruta de empresa de AdminPAQ®.\n¿Realizar de nuevo la importación de Secudoc?", "Importación", MessageBoxButtons.YesNo);
            if (vResultIsFull == DialogResult.Yes)
            {
                reiniciaProceso();
                result = true;
            }
            else if (vResultIsFull == DialogResult.No) { cancelaProceso(); }
            return result;
        }

        /// <summary>
        /// This method reprocess the "Importacion" becouse it didn't finish.
        /// </summary>
        /// <returns>bool</returns>
        private bool reProccessIncomplete()
        {
            bool result = false;
            // When the admSecudoc table is not in the company database, resuming is not offered;
            // the user can only restart or cancel.
            if (!admSecudcExist())
            {
                DialogResult resultIncompleteFalse = MessageBox.Show("Se detectó un archivo del proceso de importación con fecha de \ncreación / copiado de " + Globales.gDateProcces.ToString("dd-MM-yyyy hh:mm:ss") + " en la ruta de \nAdminPAQ®. ¿Realizar de nuevo la importación de Secudoc?", "Importación", MessageBoxButtons.YesNo);
                if (resultIncompleteFalse == DialogResult.Yes) { reiniciaProceso(); result = true; }
                else if (resultIncompleteFalse == DialogResult.No) { cancelaProceso(); }
            }
            else
            {
                // Three-button prompt: Op1 restarts, Op2 resumes, Op3 cancels. The choice is read
                // back from Globales.gBoxResult after the modal dialog closes. Op1 and Op2 are
                // each confirmed by a second two-button prompt, whose Op1 means continue.
                localMessageBox(mBoxType.ThreeOptions , "Importación" , "Se detectó un archivo del proceso de importación detenido con \nfecha de creación/copiado de " + Globales.gDateProcces.ToString("dd-MM-yyyy hh:mm:ss") + " en la ruta \nde AdminPAQ®. ¿Realizar de nuevo la importación de Secudoc?" , "Si, reiniciar" , "No, reanudar" , "Cancelar");
                switch (Globales.gBoxResult)
                {
                    case mBoxResults.Op1 :
                        localMessageBox(mBoxType.TwoOptions , "Importación" , "Se realizará el proceso completo de importación de Secudoc \n(se reiniciará)." , "Continuar" , "Cancelar" );
                        if (Globales.gBoxResult == mBoxResults.Op1) { reiniciaProceso(); result = true; }
                        else { cancelaProceso(); }
                        break;

                    case mBoxResults.Op2 :
                        localMessageBox(mBoxType.TwoOptions , "Importación" , "El proceso de importación de Secudoc continuará donde se detuvo \n(se reanudará). Si consideras que el contenido del Secudoc pudo \nhaber cambiado, es recomendable realizar de nuevo la importación \n(reiniciar)." , "Continuar" , "Cancelar");
                        if (Globales.gBoxResult == mBoxResults.Op1)
                        {
                            // The count check runs on a separate task, but Wait blocks here until
                            // it ends, so vCanContinue is final before the decision below.
                            Task taskActualDocs = new Task(() => { actualDocs(); });
                            taskActualDocs.Start();
                            taskActualDocs.Wait();
                            if (vCanContinue) { result = true; }
                            else
                            {
                                // Only the message text depends on the system id; both paths
                                // cancel the run.
                                if (Globales.gIdSistemaActual == 205 || Globales.gIdSistemaActual == 202) { localMessageBox(mBoxType.OneOption , "Importación" , "No es posible reanudar la importación. Se detectó que la cantidad\nde documentos del Secudoc cambió respecto a la importación previa.\nAsegúrate que la migración a BriteVex® Comercial Premium\nesté completa.\nFavor de realizar de nuevo la importación (reiniciar)." , "Cerrar"); }
                                else { localMessageBox(mBoxType.OneOption , "Importación" , "No es posible la importación. Se detectó que la cantidad de \ndocumentos del Secudoc cambió respecto a la importación previa. \nFavor de realizar de nuevo la importación (reiniciar)." , "Cerrar"); }
                                cancelaProceso();
                            }

                        }
                        else { cancelaProceso(); }
                        break;

                    case mBoxResults.Op3:
                        cancelaProceso();
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// This method show a local Message Box.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="caption"></param>
        /// <param name="message"></param>
        /// <param name="buttonOp1"></param>
        /// <param name="buttonOp2"></param>
        /// <param name="buttonOp3"></param>
        private void localMessageBox(mBoxType type, string caption, string message, string buttonOp1, string buttonOp2 = "", string buttonOp3 = "")
        {
            // Shown modally; the caller reads the pressed button from Globales.gBoxResult
            // afterwards.
            FormMessageBox oForm = new FormMessageBox(type, caption, message, buttonOp1, buttonOp2, buttonOp3);
            oForm.ShowDialog();
        }

        /// <summary>
        /// This method reserts the "Importación de Documentos".
        /// </summary>
        private void reiniciaProceso()
        {
            // Deleting the old file first lets the file rebuilt by newProccess replace it
            // completely.
            AdministracionArchivos.EliminaArchivo(Globales.gRutaArchivoRegistros);
            this.newProccess();
            vCargoEmitidos = false;
        }

        /// <summary>
        /// This methos cancels the "Imporación de Documentos".
        /// </summary>
        private void cancelaProceso()
        {
            // Used when the user declines: closes the progress window opened in btn_Procesar_Click
            // and enables the form again, with no worker started.
            vBarraAvance.Close();
            this.Enabled = true;
        }

        /// <summary>
        /// This method validates ADM05SECUDC exists.
        /// </summary>
        /// <returns>bool</returns>
        private bool admSecudcExist()
        {
            ManejoTablasSQL vLecturaSQL;
            vLecturaSQL = new ManejoTablasSQL();
            // AbreConexion returns error text, so an empty or whitespace result means the
            // connection opened; because of the &&, the table check runs only in that case.
            return (string.IsNullOrWhiteSpace(vLecturaSQL.AbreConexion(Globales.gStrBDSQL)) && vLecturaSQL.ExisteTabla("admSecudoc"));
        }

        /// <summary>
        /// This method searchs Emitidos.
        /// </summary>
        private void actualDocs()
        {
            // A new progress window is placed in Globales.forBarraAvance before counting.
            // TotalsScudocExtract compares the current count in the file named in text_Secudoc
            // with the count recorded last time.
            Globales.forBarraAvance = new FormBarraAvance();
            TotalsScudocExtract totalEmitidos = new TotalsScudocExtract(text_Secudoc.Text);
            //true if the number of Emitidos differs.
            if (totalEmitidos.TotalActual != totalEmitidos.TotalLast)
            {
                vCanContinue = false;
            }
        }

        private void btn_f3_Directorio_Click(object sender, EventArgs e)
        {   
            // The dialog result is not checked; SelectedPath is copied either way, so a cancel
            // puts the previously chosen folder back into the text box.
            this.folderBrowserDirectorioCarga.ShowDialog();
            this.text_Directorio.Text = this.folderBrowserDirectorioCarga.SelectedPath;
        }

        private void btn_f3_Bitacora_Click(object sender, EventArgs e)
        {
            DateTime vDateTime = DateTime.Now;
            // Suggests today's default name. With CheckFileExists off, a log that does not exist
            // yet can be chosen.
            this.openFile_Bitacora.FileName = k_Nombre_Archivo_Bit + vDateTime.ToString("yyyyMMdd") + ".bit"; // "Importar_Secudoc_20090110.bit"
            this.openFile_Bitacora.CheckFileExists = false;
            this.openFile_Bitacora.ShowDialog();
        }

        private void radioButtonSecudoc_CheckedChanged(object sender, EventArgs e)
        {
            if (this.radioButtonSecudoc.Checked)
            {
                this.text_Secudoc.Enabled = true;
                // && binds tighter than ||, so the combo is enabled for ids 11, 201 or 202 only
                // when no company path was supplied, and always for id 205. For example, 202 with
                // a supplied path leaves the combo disabled, as the constructor set it.
                if ((Globales.gIdSistemaActual == 11 || Globales.gIdSistemaActual == 201 || Globales.gIdSistemaActual == 202) && Globales.gStrRutaEmpresaCodebase == "" || Globales.gIdSistemaActual == 205)//comercial
                {
                    this.comboEmpresasAdmin.Enabled = true;
                }
                this.text_Directorio.Enabled = false;
                this.btn_f3_Directorio.Enabled = false;
                // Setting TabStop on the other radio button keeps it reachable with the Tab key.
                this.radioButtonCarpeta.TabStop = true;
            }
        }

        private void radioButtonCarpeta_CheckedChanged(object sender, EventArgs e)
        {
            if (this.radioButtonCarpeta.Checked)
            {
                // Folder mode turns off the Secudoc path and the company combo and turns on the
                // directory picker.
                this.text_Secudoc.Enabled = false;
                this.comboEmpresasAdmin.Enabled = false;
                this.text_Directorio.Enabled = true;
                this.btn_f3_Directorio.Enabled = true;
                this.radioButtonSecudoc.TabStop = true;

            }
        }

        /// <summary>
        /// Recomputes the Secudoc file, log and Registros.xml paths from the selected company's
        /// data directory. LlenaCombo setting SelectedIndex to 0 triggers this for the first
        /// company.
        /// </summary>
        private void comboEmpresasAdmin_SelectedIndexChanged(object sender, EventArgs e)
        {
            DateTime vDateTime = DateTime.Now;
            this.text_Secudoc.Text = vDatosCombo.ElementAt(this.comboEmpresasAdmin.SelectedIndex).vRuta + "\\SECUDOC.DB";
            this.text_Bitacora.Text = vDatosCombo.ElementAt(this.comboEmpresasAdmin.SelectedIndex).vRuta + "\\" + k_Nombre_Archivo_Bit + vDateTime.ToString("yyyyMMdd") + ".bit";
            Globales.gRutaArchivoRegistros = vDatosCombo.ElementAt(this.comboEmpresasAdmin.SelectedIndex).vRuta + "\\" + k_Archivo_Registros;

        }

        /// <summary>
        /// The form has KeyPreview set, so these shortcuts work whichever control has focus: Alt+C
        /// closes the form and Alt+A starts processing.
        /// </summary>
        private void FormPrincipal_KeyDown(object sender, KeyEventArgs e)
        {

            if (e.KeyCode == Keys.C && e.Alt == true)
            {
                this.Close();
            }
            if (e.KeyCode == Keys.A && e.Alt == true)
            {
                this.btn_Procesar_Click(sender, e);
            }

        }

        /// <summary>
        /// Reads the company list from the MGW00001 DBF table under the data directory found in the
        /// registry (k_Facturacion for system 202, k_AdminPAQ otherwise), skipping company id 1 and
        /// deleted rows. When the product is missing or the table fails to open, the message panel
        /// shows the error and the combo stays empty.
        /// </summary>
        private void LlenaCombo()
        {
            string vRutaSistema = null;
            string vQuery = "";
            int vContador = 0;
            if (Globales.gIdSistemaActual == 202)
            {
                vRutaSistema = this.ObtieneRutaSistema(k_Facturacion);
                if (vRutaSistema == null)
                {
                    Globales.gError = "No se encuentra instalado CONTPAQ i® FACTURA ELECTRONICA en este equipo.";//se valida que el sistema CONTPAQ I FACTURA ELECTORNICA esté instalado
                    this.Muestra_Mensaje(Globales.gError, k_Mensaje_Error);
                    return;
                }
            }
            else
            {
                vRutaSistema = this.ObtieneRutaSistema(k_AdminPAQ);
                if (vRutaSistema == null)
                {
                    Globales.gError = "No se encuentra instalado AdminPAQ® en este equipo."; //se valida que el sistema AdminPAQ esté instalado
                    this.Muestra_Mensaje(Globales.gError, k_Mensaje_Error);
                    return;
                }
            }
             vTablaDBF = new ManejoArchivoDBF();//Crea un objeto de la clase ManejoArchivoDBF
             vDatosCombo = new List<DatosCombo>(); //Crea una lista de objetos del tipo DatosCombo
            
            //Query para leer los registros de la tabla MGW00001
            vQuery = "SELECT cidempresa, cnombree01, crutadatos FROM MGW00001 WHERE cidempresa <> 1 AND NOT DELETED()";

            //Se valida que no haya error al abrir la tabla.
            Globales.gError = vTablaDBF.AbreTablaDBF(vQuery, vRutaSistema, "MGW0001.dbf");
            //La variable gError se obtiene de la clase ManejoArchivoDBF. Aquí se lanza el método AbreTabla que vive en la clase ManejoArchivoDBF.
            if (Globales.gError == "")
            {
                //Si no hay errores se lee la tabla
                //Mientras LeeRegistro sea diferente de END, agregamos registros a al combobox
                while (vTablaDBF.LeeRegistroDBF() != "END")
                {
                    DatosCombo vDatoCombo = new DatosCombo();//Crea un objeto del tipo DatosCombo
                    // LeeCampoDBF indices follow the SELECT column order; the padded values are
                    // trimmed before being used as display text and path.
                    vDatoCombo.vNombre = vTablaDBF.LeeCampoDBF(k_CampoNombre_Mgw00001).Trim();//se obtiene el dato del campo cNombreE01
                    vDatoCombo.vRuta = vTablaDBF.LeeCampoDBF(k_CampoRuta_Mgw00001).Trim();//se obtiene el dato del campo cRutaDatos
                    this.comboEmpresasAdmin.Items.Add(vDatoCombo.vNombre);//agrega al Combobox el Nombre de la Empresa
                    vDatosCombo.Add(vDatoCombo);//agrega a la lista de objetos del tipo DatoCombo
                    vContador++;
                }

                //se carga el primer elemento seleccionado
                this.comboEmpresasAdmin.SelectedIndex = 0;
            }
            else
            {
                //Si hay errores se despliegan en pantalla
                this.Muestra_Mensaje(Globales.gError, 1);
            }
        }

        /// <summary>
        /// FileOk fires only when the user confirms, so a cancelled dialog leaves text_Bitacora
        /// unchanged.
        /// </summary>
        private void openFile_Bitacora_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
        {
            this.text_Bitacora.Text = this.openFile_Bitacora.FileName;
        }


        /// <summary>
        /// aTipo selects the background, text and icon; any unknown value behaves like
        /// k_Mensaje_Limpiar. Also used to show the errors that workers leave in Globales.gError.
        /// </summary>
        internal void Muestra_Mensaje(string aMensaje, int aTipo)
        {
            switch (aTipo)
            {
                case k_Mensaje_Limpiar:
                    this.panel_Mensajes.BackgroundImage = null;
                    this.label_Panel_Mensajes.Text = "";
                    this.picture_Img_Mensajes.Image = null;
                    break;

                case k_Mensaje_Error:
                    this.panel_Mensajes.BackgroundImage = global::Importador_Documentos.Properties.Resources.imgMensajesError;
                    this.label_Panel_Mensajes.Text = aMensaje;
                    this.picture_Img_Mensajes.Image = global::Importador_Documentos.Properties.Resources.Error22x22;
                    break;

                case k_Mensaje_Advertencia:
                    this.panel_Mensajes.BackgroundImage = global::Importador_Documentos.Properties.Resources.imgMensajesAdvertencia;
                    this.label_Panel_Mensajes.Text = aMensaje;
                    this.picture_Img_Mensajes.Image = null;
                    break;
                default:
                    this.panel_Mensajes.BackgroundImage = null;
                    this.label_Panel_Mensajes.Text = "";
                    this.picture_Img_Mensajes.Image = null;
                    break;
            }
        }

        /// <summary>
        /// Ends a run after a stage error, after a user stop and after the last stage: disposes the
        /// progress window, enables the main form again and brings it to the front.
        /// </summary>
        private void Cierra_Barra_Avance()
        {
            this.vBarraAvance.Dispose();
            this.Enabled = true;
            this.BringToFront();
        }

        /// <summary>
        /// Runs on the worker thread. The conversion happens in the ConvierteTablasContaBan
        /// constructor, which gets the worker from e.Argument for progress reports; the completed
        /// handler judges success only by Globales.gError being empty.
        /// </summary>
        private void backgroundWorkerConvierteTablasContaBan_DoWork(object sender, DoWorkEventArgs e)
        {
            this.vBarraAvance.PasoAvance = 1;
            this.vBarraAvance.Minimo = 0;
            this.vBarraAvance.TextoProcesoActual = "Convirtiendo tablas de codebase...";
            ConvierteTablasContaBan ConvierteTablasContaBan = new ConvierteTablasContaBan((BackgroundWorker)e.Argument);
        }

        /// <summary>
        /// After the pause check, the first report sets the bar maximum from ProgressPercentage,
        /// used here as a count rather than a percentage; each later report advances by PasoAvance.
        /// For example, a first report of 250 followed by 250 more fills the bar.
        /// </summary>
        private void backgroundWorkerConvierteTablasContaBan_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (VerificaBotonPausa(backgroundWorkerConvierteTablasContaBan))
            {
                return;
            }

            if (!vProgresoConvierteTablasContaBan)
            {
                vBarraAvance.Maximo = e.ProgressPercentage;
                vProgresoConvierteTablasContaBan = true;
            }
            else
            {
                vBarraAvance.Avanza();
            }
        }

        /// <summary>
        /// Returns silently after a user stop. Otherwise it resets the bar to 0..100 and picks the
        /// next stage from the radio button: extraction from the Secudoc file or the folder stage.
        /// </summary>
        private void backgroundWorkerConvierteTablasContaBan_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (vDetuvoUsuario)
            {
                return;
            }
            if (Globales.gError == "")
            {
                vBarraAvance.ValorProcentaje = 0;
                vBarraAvance.Minimo = 0;
                vBarraAvance.Maximo = 100;
                if (this.radioButtonSecudoc.Checked)
                {
                    //Extraccion del secudoc
                    this.backgroundWorkerExtraeSecudoc.RunWorkerAsync(this.backgroundWorkerExtraeSecudoc);
                }
                else
                {
                    //Documentos desde carpeta
                    this.backgroundWorkerAgregaATablaSecudoc.RunWorkerAsync(this.backgroundWorkerAgregaATablaSecudoc);
                }
            }
            else
            {
                this.Muestra_Mensaje(Globales.gError, k_Mensaje_Error);
                this.Cierra_Barra_Avance();
            }
        }

        /// <summary>
        /// The folder work runs inside the AgregaDocumentosDesdeCarpeta constructor, which gets the
        /// path from text_Directorio and the worker field directly rather than through e.Argument.
        /// </summary>
        private void backgroundWorkerAgregaATablaSecudoc_DoWork(object sender, DoWorkEventArgs e)
        {
            this.vBarraAvance.PasoAvance = 1;
            this.vBarraAvance.Minimo = 0;
            this.vBarraAvance.TextoProcesoActual = "Obteniendo documentos desde carpeta...";
            AgregaDocumentosDesdeCarpeta AgregaDocs = new AgregaDocumentosDesdeCarpeta(this.text_Directorio.Text, this.backgroundWorkerAgregaATablaSecudoc);
        }

        /// <summary>
        /// Same scheme as the other stages: the first report sets the maximum, and later ones step
        /// the bar.
        /// </summary>
        private void backgroundWorkerAgregaATablaSecudoc_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (VerificaBotonPausa(backgroundWorkerAgregaATablaSecudoc))
            {
                return;
            }

            if (vProgresoAgregaATablaSecudoc == false)
            {
                vBarraAvance.Maximo = e.ProgressPercentage;
                vProgresoAgregaATablaSecudoc = true;
            }
            else
            {
                vBarraAvance.Avanza();
            }
        }
        /// <summary>
        /// On success the chain moves to the search stage; on an error it shows the message and
        /// closes the bar, which ends the chain.
        /// </summary>
        private void backgroundWorkerAgregaATablaSecudoc_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {

            if (vDetuvoUsuario)
            {
                return;
            }
            //Se valida si no hubo algún error dentro del proceso asíncrono.
            if (Globales.gError == "")
            {
                this.vBarraAvance.ValorProcentaje = 0;
                this.vBarraAvance.Minimo = 0;
                this.vBarraAvance.Maximo = 100;
                //Ejecuta proceso que Actualiza las tablas de Comercial.
                this.backgroundWorkerBuscaDocumentos.RunWorkerAsync(this.backgroundWorkerBuscaDocumentos);
            }
            else
            {
                this.Muestra_Mensaje(Globales.gError, k_Mensaje_Error);
                this.Cierra_Barra_Avance();
            }
        }

        /// <summary>
        /// Extraction reads the file named in text_Secudoc; the worker comes from e.Argument, which
        /// btn_Procesar_Click and the conversion stage set to the worker itself.
        /// </summary>
        private void backgroundWorkerExtraeSecudoc_DoWork(object sender, DoWorkEventArgs e)
        {                        
            this.vBarraAvance.PasoAvance = 1;
            this.vBarraAvance.Minimo = 0;
            this.vBarraAvance.TextoProcesoActual = "Obteniendo documentos desde Secudoc...";
            ExtraeDocumentosSecudoc Secudoc = new ExtraeDocumentosSecudoc(this.text_Secudoc.Text, (BackgroundWorker)e.Argument);
        }

        private void backgroundWorkerExtraeSecudoc_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {                       

            if (VerificaBotonPausa(backgroundWorkerExtraeSecudoc))
            {                
                return;
            }

            if (vProgresoExtrae == false)
            {
                vBarraAvance.Maximo = e.ProgressPercentage;
                vProgresoExtrae = true;               
            }
            else
            {
                vBarraAvance.Avanza();                
            }
            
        }

        /// <summary>
        /// After extraction the chain continues at the search stage, or ends on an error.
        /// </summary>
        private void backgroundWorkerExtraeSecudoc_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {


            if (vDetuvoUsuario)
            {
                return;
            }
            //Se valida si no hubo algún error dentro del proceso asíncrono.
            if (Globales.gError == "")
            {
                this.vBarraAvance.ValorProcentaje = 0;
                //Ejecuta proceso que Actualiza las tablas de Comercial.
                this.backgroundWorkerBuscaDocumentos.RunWorkerAsync(this.backgroundWorkerBuscaDocumentos);
            }
            else
            {
                this.Muestra_Mensaje(Globales.gError, k_Mensaje_Error);
                this.Cierra_Barra_Avance();
            }
        }    

        /// <summary>
        /// vCargoEmitidos selects the phase: "Emitido" during the first pass and "Recibido" once
        /// association of emitted documents has finished. The search runs inside the
        /// ProcesoActualizacionTablas constructor.
        /// </summary>
        private void backgroundWorkerBuscaDocumentos_DoWork(object sender, DoWorkEventArgs e)
        {
            this.vBarraAvance.PasoAvance = 1;
            this.vBarraAvance.Minimo = 0;
            if (!vCargoEmitidos)
            {
                this.vBarraAvance.TextoProcesoActual = "Buscando documentos emitidos de la tabla de Folios Digitales...";
                ProcesoActualizacionTablas ActualizaTablas = new ProcesoActualizacionTablas((BackgroundWorker)e.Argument,"Emitido");
                
            }
            else
            {
                this.vBarraAvance.TextoProcesoActual = "Buscando documentos recibidos de la tabla de Folios Digitales...";
                ProcesoActualizacionTablas ActualizaTablas = new ProcesoActualizacionTablas((BackgroundWorker)e.Argument, "Recibido");
                
            }
        }

        /// <summary>
        /// vProgresoBusca is cleared in the completed handler, so the received-documents pass sets
        /// its own maximum.
        /// </summary>
        private void backgroundWorkerBuscaDocumentos_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (VerificaBotonPausa(backgroundWorkerBuscaDocumentos))
            { 
                return; 
            }

            if (vProgresoBusca == false)
            {
                vBarraAvance.Maximo = e.ProgressPercentage;
                vProgresoBusca = true;
            }
            else
            {
                vBarraAvance.Avanza();
            }
        }

        /// <summary>
        /// vProgresoBusca is cleared so that the second search pass, for received documents, can
        /// set the bar maximum again from its first report. The upload stage gets a new
        /// CargadoDocumentosDSL as its argument.
        /// </summary>
        private void backgroundWorkerBuscaDocumentos_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (vDetuvoUsuario)
            {
                return;
            }

            //Se valida si no hubo algún error dentro del proceso asíncrono.
            if (Globales.gError == "")
            {
                vBarraAvance.ValorProcentaje = 0;
                vProgresoBusca = false;
                this.vBarraAvance.Minimo = 0;
                this.vBarraAvance.Maximo = 100;
                CargadoDocumentosDSL cargaDatos = new CargadoDocumentosDSL();
                this.backgroundWorkerCargaDocumentosDSL.RunWorkerAsync(cargaDatos);
            }
            else
            {
                this.Muestra_Mensaje(Globales.gError, k_Mensaje_Error);
                this.Cierra_Barra_Avance();
            }

        }

        /// <summary>
        /// Uploads Globales.gListaDocumentos in batches of k_VueltaCargados through
        /// Carga_Documentos with the session guid. After each batch it writes the phase's current
        /// counter to Registros.xml so a stopped run can resume. The two branches differ only in
        /// phase name and counter.
        /// </summary>
        private void backgroundWorkerCargaDocumentosDSL_DoWork(object sender, DoWorkEventArgs e)
        {
            List<UploadDocument> vLandingDocuments = new List<UploadDocument> { };
            CargadoDocumentosDSL cargaDatos = (CargadoDocumentosDSL)e.Argument;
            int vRegistrosInicio = 0;
            int vRegistroCargados = 0;
            string vMensajeBitacora = "";
            int vTotalCargados = 0;
            this.vBarraAvance.Minimo = 0;
            this.vBarraAvance.Maximo = 100;
            Globales.gNumDocumNoCargados = 0;
            if (!vCargoEmitidos)
            {
                // The batch label total and starting number include work done in earlier runs.
                // Example: no earlier progress and 1200 documents give a total of 1200/500+1 = 3
                // and a first label of 1/3.
                vTotalCargados = ((Globales.gListaDocumentos.Count + Globales.gRegistroActualEmitidos) / k_VueltaCargados) + 1;
                vRegistroCargados = (Globales.gRegistroActualEmitidos / k_VueltaCargados) + 1;
                if (vRegistroCargados == 0) { vRegistroCargados = 1; }
                this.vBarraAvance.TextoProcesoActual = "Cargando documentos emitidos al Administrador Digital...";
                vRegistrosInicio = 0;
                // Full batches are sent while a full batch still leaves documents after it; the
                // remaining items, at most 500, are sent after the loop. With 1200 documents,
                // batches start at 0 and 500; the loop stops at 1000 because 1500 is not below
                // 1200, and GetRange(1000, 200) sends the rest, bringing the counter to 1200.
                if (Globales.gListaDocumentos.Count > k_VueltaCargados)
                {
                    
                    for (vRegistrosInicio = 0; (vRegistrosInicio + k_VueltaCargados < (Globales.gListaDocumentos.Count)); vRegistrosInicio += k_VueltaCargados)
                    {
                        this.vBarraAvance.ValorProcentaje = 0;
                        this.vBarraAvance.TextoProcesoActual = "Cargando documentos emitidos al Administrador Digital (" + vRegistroCargados.ToString() + "/" + vTotalCargados.ToString() + ")...";
                        vLandingDocuments.AddRange(Globales.gListaDocumentos.GetRange(vRegistrosInicio, k_VueltaCargados));
                        cargaDatos.Carga_Documentos(this.backgroundWorkerCargaDocumentosDSL, Globales.gSesion.guid, vLandingDocuments,"Emitido");
                        vLandingDocuments.Clear();
                        vRegistroCargados++;
                        // The counter is written only after Carga_Documentos has returned for the
                        // batch.
                        Globales.gRegistroActualEmitidos += k_VueltaCargados;
                        AdministracionArchivos.EscribeValorRegistros("RegistroActualEmitido", Globales.gRegistroActualEmitidos.ToString(), Globales.gRutaArchivoRegistros);
                    }
                }
                else
                {
                    // With exactly 500 documents the formula counts two batches, but only one is
                    // sent, so the label total is lowered: 500/500+1 = 2, then 1.
                    if (Globales.gListaDocumentos.Count == k_VueltaCargados)
                    {
                        vTotalCargados--;
                    }
                }

                this.vBarraAvance.ValorProcentaje = 0;
                this.vBarraAvance.TextoProcesoActual = "Cargando documentos emitidos al Administrador Digital (" + vRegistroCargados.ToString() + "/" + vTotalCargados.ToString() + ")...";
                // Sends whatever the loop left, starting at vRegistrosInicio; with an empty list
                // the range is empty and Carga_Documentos is still called once.
                vLandingDocuments.AddRange(Globales.gListaDocumentos.GetRange(vRegistrosInicio, (Globales.gListaDocumentos.Count - vRegistrosInicio)));
                cargaDatos.Carga_Documentos(this.backgroundWorkerCargaDocumentosDSL, Globales.gSesion.guid, vLandingDocuments,"Emitido");
                Globales.gRegistroActualEmitidos += vLandingDocuments.Count;
                AdministracionArchivos.EscribeValorRegistros("RegistroActualEmitido", Globales.gRegistroActualEmitidos.ToString(), Globales.gRutaArchivoRegistros);
                vLandingDocuments.Clear();

                // Log lines for the phase: documents queued, and Globales.gNumDocumNoCargados,
                // which was zeroed at the start of this handler.
                vMensajeBitacora = "\r\nDocumentos Emitidos a cargar: " + Globales.gListaDocumentos.Count.ToString();
                vMensajeBitacora = vMensajeBitacora + "\r\nDocumentos Emitidos no cargados: " + Globales.gNumDocumNoCargados.ToString();

                AdministracionArchivos.EscribirBitácora(Globales.gRutaBitacora, vMensajeBitacora);
            }
            else
            {
                // Same batching as the emitted branch, using the received counters and phase name.
                vTotalCargados = ((Globales.gListaDocumentos.Count + Globales.gRegistroActualRecibidos) / k_VueltaCargados) + 1;
                vRegistroCargados = (Globales.gRegistroActualRecibidos / k_VueltaCargados) + 1;
                if (vRegistroCargados == 0) { vRegistroCargados = 1; }
                vRegistrosInicio = 0;
                if (Globales.gListaDocumentos.Count > k_VueltaCargados)
                {
                    
                    for (vRegistrosInicio = 0; (vRegistrosInicio + k_VueltaCargados < (Globales.gListaDocumentos.Count)); vRegistrosInicio += k_VueltaCargados)
                    {
                        this.vBarraAvance.ValorProcentaje = 0;
                        this.vBarraAvance.TextoProcesoActual = "Cargando documentos recibidos al Administrador Digital (" + vRegistroCargados.ToString() + "/" + vTotalCargados.ToString() + ")...";
                        vLandingDocuments.AddRange(Globales.gListaDocumentos.GetRange(vRegistrosInicio, k_VueltaCargados));
                        cargaDatos.Carga_Documentos(this.backgroundWorkerCargaDocumentosDSL, Globales.gSesion.guid, vLandingDocuments,"Recibido");
                        vLandingDocuments.Clear();
                        vRegistroCargados++;
                        Globales.gRegistroActualRecibidos += k_VueltaCargados;
                        AdministracionArchivos.EscribeValorRegistros("RegistroActualRecibido", Globales.gRegistroActualRecibidos.ToString(), Globales.gRutaArchivoRegistros);
                    }
                }
                else
                {
                    if (Globales.gListaDocumentos.Count == k_VueltaCargados)
                    {
                        vTotalCargados--;
                    }
                }

                this.vBarraAvance.ValorProcentaje = 0;
                this.vBarraAvance.TextoProcesoActual = "Cargando documentos recibidos al Administrador Digital (" + vRegistroCargados.ToString() + "/" + vTotalCargados.ToString() + ")...";
                vLandingDocuments.AddRange(Globales.gListaDocumentos.GetRange(vRegistrosInicio, (Globales.gListaDocumentos.Count - vRegistrosInicio)));
                cargaDatos.Carga_Documentos(this.backgroundWorkerCargaDocumentosDSL, Globales.gSesion.guid, vLandingDocuments,"Recibido");
                Globales.gRegistroActualRecibidos += vLandingDocuments.Count;
                AdministracionArchivos.EscribeValorRegistros("RegistroActualRecibido", Globales.gRegistroActualRecibidos.ToString(), Globales.gRutaArchivoRegistros);
                vLandingDocuments.Clear();

                vMensajeBitacora = "\r\nDocumentos Recibidos a cargar: " + Globales.gListaDocumentos.Count.ToString();
                vMensajeBitacora = vMensajeBitacora + "\r\nDocumentos Recibidos no cargados: " + Globales.gNumDocumNoCargados.ToString();

                AdministracionArchivos.EscribirBitácora(Globales.gRutaBitacora, vMensajeBitacora);
            }  
        }

        /// <summary>
        /// This stage reports percentages, so the value is set directly instead of using the
        /// count-then-step scheme of the other stages.
        /// </summary>
        private void backgroundWorkerCargaDocumentosDSL_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {

            if (VerificaBotonPausa(backgroundWorkerCargaDocumentosDSL))
            {
                return;
            }
             vBarraAvance.ValorProcentaje = e.ProgressPercentage;
        }

        /// <summary>
        /// Clears the document list so the received-documents search starts empty, writes the phase
        /// end time and continues at association.
        /// </summary>
        private void backgroundWorkerCargaDocumentosDSL_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (vDetuvoUsuario)
            {
                return;
            }

            //Se valida si no hubo algún error dentro del proceso asíncrono.
            if (Globales.gError == "")
            {
                this.vBarraAvance.ValorProcentaje = 0;                
                Globales.gListaDocumentos.Clear();
                if (!vCargoEmitidos)
                {
                    AdministracionArchivos.EscribirBitácora(Globales.gRutaBitacora, "\r\nFecha y hora de fin del proceso de cargado de documentos emitidos: " + DateTime.Now.ToString() + "\r\n");
                }
                else
                {
                    AdministracionArchivos.EscribirBitácora(Globales.gRutaBitacora, "\r\nFecha y hora de fin del proceso de cargado de documentos recibidos: " + DateTime.Now.ToString() + "\r\n");
                }                                
                this.backgroundWorkerAsociaDocumentos.RunWorkerAsync(this.backgroundWorkerAsociaDocumentos);
            }
            else
            {
                this.Muestra_Mensaje(Globales.gError, k_Mensaje_Error);
                this.Cierra_Barra_Avance();
            }
        } 

        /// <summary>
        /// Decides whether AsociaDocumentos gets true: only when the SDK base directory is
        /// registered and its version reaches k_Britevex_SDKVersionCompatible. The emitted phase
        /// first runs CancelaDocumentos.processCancelDocuments.
        /// </summary>
        private void backgroundWorkerAsociaDocumentos_DoWork(object sender, DoWorkEventArgs e)
        {
            string vRutaSDK = "";
            double vVersionSDK = 0;
            vRutaSDK = ObtieneRutaSistema(k_Britevex_SDKVersion);
            if (vRutaSDK != null && vRutaSDK != "")
            {
                // Removes the last dot so a three-part version parses as a double; for example,
                // "7.3.1" becomes "7.31", which is 7.31 and passes the 7.3 threshold.
                vRutaSDK = vRutaSDK.Remove(vRutaSDK.LastIndexOf("."), 1);
                vVersionSDK = Convert.ToDouble(vRutaSDK);
            }
            if (!vCargoEmitidos)
            {
                this.vBarraAvance.TextoProcesoActual = "Asociando documentos emitidos...";
                CancelaDocumentos cancela = new CancelaDocumentos();
                cancela.processCancelDocuments();
                // True is passed only when the SDK base directory is registered and its version is
                // at least k_Britevex_SDKVersionCompatible.
                if (ObtieneRutaSistema(k_Britevex_SDK) != null && vVersionSDK >= k_Britevex_SDKVersionCompatible)
                {
                    new AsociaDocumentos(this.backgroundWorkerAsociaDocumentos, Globales.gSesion.guid,"Emitido",true);
                }
                else
                {
                    new AsociaDocumentos(this.backgroundWorkerAsociaDocumentos, Globales.gSesion.guid,"Emitido",false);
                }
            }
            else
            {
                this.vBarraAvance.TextoProcesoActual = "Asociando documentos recibidos...";
                if (ObtieneRutaSistema(k_Britevex_SDK) != null && vVersionSDK >= k_Britevex_SDKVersionCompatible)
                {
                    new AsociaDocumentos(this.backgroundWorkerAsociaDocumentos, Globales.gSesion.guid,"Recibido", true);
                }
                else
                {
                    new AsociaDocumentos(this.backgroundWorkerAsociaDocumentos, Globales.gSesion.guid, "Recibido", false);
                }
            }            
        }

        /// <summary>
        /// The first report also resets PasoAvance to 1 before later reports step the bar.
        /// </summary>
        private void backgroundWorkerAsociaDocumentos_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (VerificaBotonPausa(backgroundWorkerAsociaDocumentos))
            {
                return;
            }
            if (vProgresoAsocia == false)
            {
                vBarraAvance.Maximo = e.ProgressPercentage;
                vBarraAvance.PasoAvance = 1;
                vProgresoAsocia = true;
            }
            else
            {
                vBarraAvance.Avanza();
            }
        }

        /// <summary>
        /// After the emitted pass, vCargoEmitidos becomes true and vProgresoAsocia is cleared for
        /// the second pass. If the received counters show every received document loaded (for
        /// example 120 of 120), search and upload are skipped and association runs again for
        /// received documents; otherwise the received search starts. After the received pass, an
        /// error ends the run; otherwise the not-found report stage starts.
        /// </summary>
        private void backgroundWorkerAsociaDocumentos_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)         
        {
            if (vDetuvoUsuario)
            {
                return;
            }
            if (!vCargoEmitidos)
            {
                this.vBarraAvance.ValorProcentaje = 0;
                this.vProgresoAsocia = false;
                AdministracionArchivos.EscribirBitácora(Globales.gRutaBitacora, "\r\nFecha y hora de fin del proceso de asociación de documentos emitidos: " + DateTime.Now.ToString() + "\r\n");
                vCargoEmitidos = true;
                if ((Globales.gTotalRegistrosRecibidos == Globales.gRegistroActualRecibidos) && (Globales.gTotalRegistrosRecibidos > 0))
                {
                    this.backgroundWorkerAsociaDocumentos.RunWorkerAsync(this.backgroundWorkerAsociaDocumentos);
                }
                else
                {
                    this.backgroundWorkerBuscaDocumentos.RunWorkerAsync(this.backgroundWorkerBuscaDocumentos);
                }
            }
            else
            {
                if (Globales.gError != "")
                {
                    this.Muestra_Mensaje(Globales.gError, k_Mensaje_Error);
                    this.Cierra_Barra_Avance();
                }
                else
                {
                    AdministracionArchivos.EscribirBitácora(Globales.gRutaBitacora, "\r\nFecha y hora de fin del proceso de asociación de documentos recibidos: " + DateTime.Now.ToString() + "\r\n");
                    this.backgroundWorkerEscribeDocumNoEncontrados.RunWorkerAsync(this.backgroundWorkerEscribeDocumNoEncontrados);
                }                
            }
        }

        /// <summary>
        /// Writes the documents that were not found to the log through the static
        /// ProcesoActualizacionTablas.DocumentosNoEncontrados.
        /// </summary>
        private void backgroundWorkerEscribeDocumNoEncontrados_DoWork(object sender, DoWorkEventArgs e)
        {
            this.vBarraAvance.TextoProcesoActual = "Actualizando bitácora...";
            ProcesoActualizacionTablas.DocumentosNoEncontrados(this.backgroundWorkerEscribeDocumNoEncontrados);
        }

        /// <summary>
        /// Same first-report-sets-maximum scheme as the other stages.
        /// </summary>
        private void backgroundWorkerEscribeDocumNoEncontrados_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (VerificaBotonPausa(backgroundWorkerEscribeDocumNoEncontrados))
            {
                return;
            }

            if (!vProgresoEscribeNoEncontrados)
            {
                vBarraAvance.Maximo = e.ProgressPercentage;
                vProgresoEscribeNoEncontrados = true;
            }
            else
            {
                vBarraAvance.Avanza();
            }
        }

        /// <summary>
        /// Last stage: closes the bar, logs the end time and offers to open the log through
        /// AdministracionArchivos.AbrirArchivoBlockNotas; the hidden automatic run for system 202
        /// then closes the form.
        /// </summary>
        private void backgroundWorkerEscribeDocumNoEncontrados_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            
            if (vDetuvoUsuario)
            {
                return;
            }
            
            Cierra_Barra_Avance();
            AdministracionArchivos.EscribirBitácora(Globales.gRutaBitacora, "\r\nFecha y hora de fin de ejecución: " + DateTime.Now.ToString() + "\r\n");
            if (MessageBox.Show("La importación de la empresa terminó exitósamente.\n\r¿Desea ver la bitácora del proceso?", "Confirmacion", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.Yes)
            {
                AdministracionArchivos.AbrirArchivoBlockNotas(Globales.gRutaBitacora);
            }
            if (Globales.gIdSistemaActual == 202 && Globales.gStrRutaEmpresaCodebase != "")
            {
                this.Close();
            }
        }

        /// <summary>
        /// Builds the web session used by the upload and association stages. It finds the product
        /// data path in the registry, reads the company id and RFC from the company SQL database,
        /// logs in with credentials from the ConfigurationClient/AddViewer configuration entries,
        /// and stores an ObSession on the session service under "ObSession". Globales.gSesion is
        /// set only at the very end, so an early return leaves it null, which btn_Procesar_Click
        /// treats as failure.
        /// </summary>
        internal void CreaSesion()
        {
            ManejoTablasSQL vDatosSQL;



            Session vSession;
            ObSession vObSession;
            IConfigurationManagement vConfiguration;
            string vRutaSistema = null;
            if (Globales.gIdSistemaActual == 202)
            {
                vRutaSistema = ObtieneRutaSistema(k_FacturaElectronica);
            }
            else
            {
                vRutaSistema = ObtieneRutaSistema(k_Comercial);
            }
            if (vRutaSistema == null && Globales.gIdSistemaActual == 205)
            {
                Globales.gError = "No se encuentra instalado CONTPAQ I COMERCIAL® en este equipo.";//se valida que BriteVex Comercial esté instalado       
                this.Muestra_Mensaje(Globales.gError, k_Mensaje_Error);
                return;
            }

            if (vRutaSistema == null && Globales.gIdSistemaActual == 202)
            {
                Globales.gError = "No se encuentra instalado CONTPAQ I FACTURA ELECTRONICA® en este equipo.";//se valida que BriteVex Factura Electrónica esté instalado       
                this.Muestra_Mensaje(Globales.gError, k_Mensaje_Error);
                return;
            }



            // Systems 11 and 201 use an empty prefix, so CompanyPath is just the database alias.
            if (Globales.gIdSistemaActual == 11 || Globales.gIdSistemaActual == 201)
            {
                vRutaSistema = "";
            }


            vDatosSQL = new ManejoTablasSQL();
            vDatosSQL.AbreConexion(Globales.gStrBDSQL);
            // The column names differ between the two database layouts, but both queries return id
            // then RFC, matching k_CampoIdEmpresa_Param and k_CampoRFCEmpresa_Param.
            if (Globales.gIdSistemaActual == 205 || Globales.gIdSistemaActual == 202)
            {
                vDatosSQL.EjecutaQuery("Select cIdEmpresa, cRFCEmpresa from admParametros");
            }
            else
            {
                vDatosSQL.EjecutaQuery("Select IdEmpresa, RFC from parametros");
            }
            // Only the first row is read.
            vDatosSQL.LeeRegistro();
            vSession = new Session { user = new SaciEntities.Sessions.User(), aplication = new SaciEntities.Sessions.Aplication() };
            IxreNex.ADD.SecurityServiceReference.SecurityServicesClient _Login = new IxreNex.ADD.SecurityServiceReference.SecurityServicesClient();
            vConfiguration = new Config();

            vSession.user.name = vConfiguration.GetValueToString("ConfigurationClient", "AddViewer", "AppUser");
            vSession.user.password = vConfiguration.GetValueToString("ConfigurationClient", "AddViewer", "AppUserPswd");
            vSession.aplication.type = SaciEntities.Sessions.Type.Standard;
            // The login response replaces vSession, so the guid and user name used below come from
            // the service.
            vSession = _Login.Login(vSession);

            vObSession = new ObSession
            {
                Company = ObtieneAliasEmpresa(),
                CompanyPath = vRutaSistema + ObtieneAliasEmpresa(),
                IdCompany = vDatosSQL.LeeCampo(k_CampoIdEmpresa_Param), //se obtiene el ID de la tabla parametros
                ControlTagSaci = new ControlTagSaci
                {
                    GuidDSL = Globales.gGUIDDSL,
                    Rfc = vDatosSQL.LeeCampo(k_CampoRFCEmpresa_Param)

                },
                Guid = vSession.guid,
                User = vSession.user.name
            };
            IxreNex.ADD.SessionServiceReference.SessionServicesClient client = new IxreNex.ADD.SessionServiceReference.SessionServicesClient();
            client.SetValueObSession(vSession, "ObSession", vObSession);
            Globales.gSesion = vSession;
        }

        /// <summary>
        /// Takes the database name from the connection string: finds "Catalog", skips the 8
        /// characters of "Catalog=" and stops at the next semicolon. Example: "...;Initial
        /// Catalog=emp01;User ID=..." gives "emp01". A semicolon must follow the name.
        /// </summary>
        internal string ObtieneAliasEmpresa()
        {
            string temp = Globales.gStrBDSQL;
            int posicion = 0;
            posicion = temp.IndexOf("Catalog");
            string temp2 = temp.Substring(posicion);
            posicion = temp2.IndexOf(";");
            return temp2.Substring(8, posicion - 8);

        }

        /// <summary>
        /// Looks up the 64-bit key first and the Wow6432Node key second, and returns null when
        /// neither holds the value. Directory results get a trailing backslash so callers can
        /// append names; the version string is returned unchanged.
        /// </summary>
        internal string ObtieneRutaSistema(int aSistema)
        {
            string vKey32 = "";
            string vKey64 = "";
            string vEntrada = "";
            string vRutaInstalacion = null;

            switch (aSistema)
            {
                case k_AdminPAQ:
                    vKey32 = "HKEY_LOCAL_MACHINE\\SOFTWARE\\Wow6432Node\\Computación en Acción, SA CV\\AdminPAQ\\";
                    vKey64 = "HKEY_LOCAL_MACHINE\\SOFTWARE\\Computación en Acción, SA CV\\AdminPAQ\\";
                    vEntrada = "DIRECTORIODATOS";
                    break;
                case k_Comercial:
                    vKey32 = "HKEY_LOCAL_MACHINE\\SOFTWARE\\Wow6432Node\\Computación en Acción, SA CV\\CONTPAQ I COMERCIAL\\";
                    vKey64 = "HKEY_LOCAL_MACHINE\\SOFTWARE\\Computación en Acción, SA CV\\CONTPAQ I COMERCIAL\\";
                    vEntrada = "DIRECTORIODATOS";
                    break;
                case k_Britevex_SDK:
                    vKey32 = "HKEY_LOCAL_MACHINE\\SOFTWARE\\Wow6432Node\\Computación en Acción, SA CV\\CONTPAQ I SDK\\";
                    vKey64 = "HKEY_LOCAL_MACHINE\\SOFTWARE\\Computación en Acción, SA CV\\CONTPAQ I SDK\\";
                    vEntrada = "DIRECTORIOBASE";
                    break;
                case k_Britevex_SDKVersion:
                    vKey32 = "HKEY_LOCAL_MACHINE\\SOFTWARE\\Wow6432Node\\Computación en Acción, SA CV\\CONTPAQ I SDK\\";
                    vKey64 = "HKEY_LOCAL_MACHINE\\SOFTWARE\\Computación en Acción, SA CV\\CONTPAQ I SDK\\";
                    vEntrada = "VERSION";
                    break;
                case k_Facturacion:
                    vKey32 = "HKEY_LOCAL_MACHINE\\SOFTWARE\\Wow6432Node\\Computación en Acción, SA CV\\CONTPAQ I FACTURACION\\";
                    vKey64 = "HKEY_LOCAL_MACHINE\\SOFTWARE\\Computación en Acción, SA CV\\CONTPAQ I FACTURACION\\";
                    vEntrada = "DIRECTORIODATOS";
                    break;
                case k_FacturaElectronica:
                    vKey32 = "HKEY_LOCAL_MACHINE\\SOFTWARE\\Wow6432Node\\Computación en Acción, SA CV\\CONTPAQ I FACTURA ELECTRONICA\\";
                    vKey64 = "HKEY_LOCAL_MACHINE\\SOFTWARE\\Computación en Acción, SA CV\\CONTPAQ I FACTURA ELECTRONICA\\";
                    vEntrada = "DIRECTORIODATOS";
                    break;
            }

           vRutaInstalacion = (string)Registry.GetValue(vKey64, vEntrada, null);
           if (vRutaInstalacion == null) { vRutaInstalacion = (string)Registry.GetValue(vKey32, vEntrada, null); }
           if (vRutaInstalacion == null) { return null; }
           if (aSistema != k_Britevex_SDKVersion) { vRutaInstalacion += "\\"; }
           return vRutaInstalacion;
        }

        /// <summary>
        /// Called first in every ProgressChanged handler. When the progress window's vPausa is set,
        /// it cancels and disposes the worker, closes the bar and shows a warning. It also sets
        /// vDetuvoUsuario so the completed handlers stop the chain, clears the document list and
        /// closes the main form. It returns true so the caller skips its progress update.
        /// </summary>
        internal bool VerificaBotonPausa(BackgroundWorker aWorker)
        {
            if (vBarraAvance.vPausa)
            {
                aWorker.CancelAsync();
                aWorker.Dispose();
                Cierra_Barra_Avance();
                Globales.gError = "El usuario ha detenido el proceso";
                Muestra_Mensaje(Globales.gError, k_Mensaje_Advertencia);
                vDetuvoUsuario = true;
                Globales.gListaDocumentos.Clear();
                Close();
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
