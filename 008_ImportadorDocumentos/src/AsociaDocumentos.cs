/*
 * Links digital folios already stored in the document service to their matching sales, accounting
 * (póliza) and bank documents, and records each accounting or bank link in the AsocCFDIs table of
 * the company database. One query on the control database returns a row count and then the folio
 * rows, sorted by company alias. For each row, the loop builds MetadataDocumentRef objects, gets
 * document GUIDs through the accounting SDK session, and sends each reference with
 * DigitalStorageClient.SetReference. The Id_AsocCFDI counter is held in memory while a company is
 * open and written back to Counters when the company changes, when the run ends, or after an
 * error.
 */
using System;
using System.Xml.Linq;
using System.Linq;
using System.ComponentModel;
using SaciReferences.DigitalStorageServices;
using System.Runtime.InteropServices;
using SDKCONTPAQNGLib;

namespace Importador_Documentos
{
    /// <summary>
    /// All of the work runs in the constructor, which reports progress through the given
    /// BackgroundWorker. The private insert helper shares the vIdAutoIncremental counter and the
    /// table-error count with it.
    /// </summary>
    class AsociaDocumentos
    {
        /// <summary>
        /// Column positions in the second result set of the main query. They must match the order
        /// of the SELECT list, where series and folio come first, as either the issued or the
        /// received columns.
        /// </summary>
        private const int k_CampoSerie_FolDig = 0;
        private const int k_CampoFolio_FolDig = 1;
        private const int k_CampoFechaEmi_FolDig = 2;
        private const int k_CampoHoraEmi_FolDig = 3;
        private const int k_CampoRFC_FolDig = 4;
        private const int k_CampoIdDoctoDSL_FolDig = 5;
        private const int k_CampoEjerPol_FolDig = 6;
        private const int k_CampoPerPol_FolDig = 7;
        private const int k_CampoTipoPol_FolDig = 8;
        private const int k_CampoNumPol_FolDig = 9;
        private const int k_CampoIdDocto_FolDig = 10;
        private const int k_CampoDescConCba_FolDig = 11;
        private const int k_CampoIdDocDeBa_FolDig = 12;
        private const int k_CampoFolioBan_FolDig = 13;
        private const int k_CampoCodConCba_FolDig = 14;
        private const int k_CampoNumCtaBan_FolDig = 15;
        private const int k_CampoAliasBdCt_FolDig = 16;
        private const int k_CampoEstado_FolDig = 17;
        private const int k_CampoPagadoBan_FolDig = 18;
        private const int k_CampoUuid_FolDig = 19;

        /// <summary>
        /// Column positions for the admDocumentos lookup (guid, series, folio). Position 0 is also
        /// used to read the single Next column from Counters.
        /// </summary>
        private const int k_CampoGuid_Documentos = 0;
        private const int k_CampoSerie_Documentos = 1;
        private const int k_CampoFolio_Documentos = 2;

        /// <summary>
        /// The first result set holds a single count(*) column.
        /// </summary>
        private const int k_NumRegistros_Query = 0;

        /// <summary>
        /// Added to both sides of the series comparison in the SQL-mode join so the two columns
        /// compare under one collation.
        /// </summary>
        private const string k_Collate_SQL = "collate Modern_Spanish_CI_AS";
        private const string k_NombreTabla_ConaBan = "AsocCFDIs";
        private const string k_NombreTabla_ConaBanCount = "Counters";
        private const string k_NombreIndice_ConaBan = "Id_AsocCFDI";
        /// <summary>
        /// Written into the last column of each AsocCFDIs row.
        /// </summary>
        private const string k_Reconstruir = "1";

        /// <summary>
        /// Range passed to Globales.GeneraId for the Id and RowVersion of a new Counters row and
        /// for the second column of each AsocCFDIs row.
        /// </summary>
        private const int k_InicioRandom = 100000000;
        private const int k_FinRandom = 999999999;

        /// <summary>
        /// Run totals for the summary log: links attempted, links that failed, and failures counted
        /// against the AsocCFDIs table.
        /// </summary>
        private int vAsociados;
        private int vAsociaError;
        private int vAsociaTablaContaBanError;
        /// <summary>
        /// Next Id_AsocCFDI value for the company that is open. It is loaded from Counters when a
        /// company is opened, raised by one after each successful insert, and saved back to
        /// Counters before the connection moves to another company or the run ends.
        /// </summary>
        private int vIdAutoIncremental;

        /// <summary>
        /// aStatus chooses issued or received folios, and aSDKInstalado false turns every
        /// accounting or bank link into a logged error without SDK calls. Exceptions are not passed
        /// to the caller: they set Globales.gError, save the counter, and cancel the worker.
        /// </summary>
        public AsociaDocumentos(BackgroundWorker aWorkerAsocia, string aSession, string aStatus, Boolean aSDKInstalado)
        {//Asocia a los documentos de Comercial, de contabilidad y de bancos los folios digitales ya almacenados en el ADD
            DigitalStorageClient vClienteForFolders = null;
            TSdkPoliza vSdkPoliza = null;
            TSdkCheque vSdkCheque = null;
            TSdkCuentaCheque vSdkCblCheque = null;
            TSdkSesion vSdkSesion = null;
            ManejoTablasSQL vConexioSONControl;
            ManejoTablasSQL vconexion2SONControl = null;
            ManejoTablasSQL vConexionSONControlConteo;
            ManejoTablasSQL vConexionSONControlDatos = null;
            String vSQLDocumentosAsociar = "";
            String vNombreBD = "";
            int vEjercicioPolizaSDK;
            String vCampoSerie = "";
            String vCampoFolio = "";
            int vIdMonedaSDK;
            string vTipoPolizaSDK = "", vStrGUID_BriteVex = "", vStrGUID_Bancos = "";
            int vPeriodoPolizaSDK;
            int vNumPolizaSDK;
            String vDescripcionConcepto = "", vStrGUID_DSL = "", vTipoAsociacion = "";
            int vIdDocumentoBancoSDK;
            String vFolioDocumentoBan = "";
            int vIdCuentaBanco;
            String vNumeroCuentaBan = "", vCodigoCuentaBan = "", vBaseEmpresa = "", vPagadoBan = "", vUuid = "", vCadenaConexionEmpresa = "";
            int vIdAsociado;
            Boolean vExisteBd = false, vConexionCreada = false, vAbrioEmpresa = false, vExisteTabla = false;
            //
            vAsociados = 0;
            vAsociaError = 0;
            vAsociaTablaContaBanError = 0;

            vIdAutoIncremental = 0;

            // "Emitido" selects the issuer series and folio columns and states 2 to 10. Any other
            // value selects the received columns and states above 10.
            if (aStatus == "Emitido")
            {
                vCampoSerie = "cserie";
                vCampoFolio = "cfolio";
                vTipoAsociacion = "F.cestado > 1 AND F.cestado < 11";
            }
            else
            {
                vCampoSerie = "cserierec";
                vCampoFolio = "cfoliorec";
                vTipoAsociacion = "F.cestado > 10";
            }

            try
            {
                // vConexioSONControl reads the folio rows and stays busy for the whole loop.
                // vConexionSONControlConteo is a separate connection to the same database, used
                // for the ExisteBd checks while the first one is still reading.
                vClienteForFolders = new DigitalStorageClient();
                vConexioSONControl = new ManejoTablasSQL();
                vConexioSONControl.AbreConexion(Globales.gStrBDSQL);
                vConexionSONControlConteo = new ManejoTablasSQL();
                vConexionSONControlConteo.AbreConexion(Globales.gStrBDSQL);

                // Mode 0 joins folios to admSecudoc by CIDDOCALDI. Any other mode joins by series,
                // folio, and emission date plus time equal to S.cfecha. Both modes send two
                // statements in one batch: the count first, then the rows.
                if (Globales.gTipoConversion == 0) //Excel
                {
                    vSQLDocumentosAsociar = "Select count (*) from admFoliosDigitales F inner join admSecudoc S on ";
                    vSQLDocumentosAsociar += "F.CIDDOCALDI = S.ciddocaldi where " + vTipoAsociacion + ";";
                    vSQLDocumentosAsociar += "Select F." + vCampoSerie + ", F." + vCampoFolio + ", F.cfechaemi, F.choraemi, F.crfc, F.ciddoctodsl, F.cejerpol, F.cperpol, F.ctipopol, ";
                    vSQLDocumentosAsociar += "F.cnumpol, F.ciddocto, F.cdesconcba, F.ciddocdeba, F.cfolioban, F.ccodconcba, F.cnumctaban, F.caliasbdct, F.cestado, F.cpagadoban, F.cuuid from ";
                    vSQLDocumentosAsociar += "admFoliosDigitales F inner join admSecudoc S on ";
                    // Ordering by company alias groups the rows by company, so each company is
                    // opened once instead of once per row.
                    vSQLDocumentosAsociar += "F.CIDDOCALDI = S.ciddocaldi where " + vTipoAsociacion + " order by f.caliasbdct;";
                }
                else //SQL
                {
                    vSQLDocumentosAsociar = "Select count(*) from admFoliosDigitales F inner join admSecudoc S on F." + vCampoSerie + " " + k_Collate_SQL + " = S.cserie " + k_Collate_SQL + " ";
                    vSQLDocumentosAsociar += "and F." + vCampoFolio + " = S.cfolio and (F.cfechaemi + F.choraemi) = S.cfecha where " + vTipoAsociacion + ";";
                    vSQLDocumentosAsociar += "Select F." + vCampoSerie + ", F." + vCampoFolio + ", F.cfechaemi, F.choraemi, F.crfc, F.ciddoctodsl, F.cejerpol, F.cperpol, F.ctipopol, ";
                    vSQLDocumentosAsociar += "F.cnumpol, F.ciddocto, F.cdesconcba, F.ciddocdeba, F.cfolioban, F.ccodconcba, F.cnumctaban, F.caliasbdct, F.cestado, F.cpagadoban, F.cuuid from ";
                    vSQLDocumentosAsociar += "admFoliosDigitales F inner join admSecudoc S on F." + vCampoSerie + " " + k_Collate_SQL + " = S.cserie " + k_Collate_SQL + " ";
                    vSQLDocumentosAsociar += "and F." + vCampoFolio + " = S.cfolio and (F.cfechaemi + F.choraemi) = S.cfecha where " + vTipoAsociacion + " order by f.caliasbdct;";
                }

                // The first LeeRegistro reads the count row. The worker receives that total as its
                // first progress report and gets 1, 2, 3 and so on afterwards. SiguienteResultado
                // then moves to the row set.
                vConexioSONControl.EjecutaQuery(vSQLDocumentosAsociar);
                vConexioSONControl.LeeRegistro();//Número de registros que se asociarán
                aWorkerAsocia.ReportProgress(Convert.ToInt32(vConexioSONControl.LeeCampo(k_NumRegistros_Query)));//Progreso con el Número de registros que se asociarán
                vConexioSONControl.SiguienteResultado();

                int vProgreso = 0;

                // LeeRegistro returns "END" when there are no more rows. Each row can produce up
                // to three links: sales, accounting and bank.
                while (vConexioSONControl.LeeRegistro() != "END")//A Asociar, los documentos obtenidos en el select principal
                {
                    vStrGUID_DSL = vConexioSONControl.LeeCampo(k_CampoIdDoctoDSL_FolDig);
                    vIdAsociado = Convert.ToInt32(vConexioSONControl.LeeCampo(k_CampoIdDocto_FolDig));
                    vEjercicioPolizaSDK = Convert.ToInt32(vConexioSONControl.LeeCampo(k_CampoEjerPol_FolDig));
                    vPeriodoPolizaSDK = Convert.ToInt32(vConexioSONControl.LeeCampo(k_CampoPerPol_FolDig));
                    // Column 8 (ctipopol) is read into vIdMonedaSDK. Further down it serves as the
                    // póliza type code, both for the label and for the GUID lookup.
                    vIdMonedaSDK = Convert.ToInt32(vConexioSONControl.LeeCampo(k_CampoTipoPol_FolDig));
                    vNumPolizaSDK = Convert.ToInt32(vConexioSONControl.LeeCampo(k_CampoNumPol_FolDig));
                    vDescripcionConcepto = vConexioSONControl.LeeCampo(k_CampoDescConCba_FolDig);
                    vIdDocumentoBancoSDK = Convert.ToInt32(vConexioSONControl.LeeCampo(k_CampoIdDocDeBa_FolDig));
                    vFolioDocumentoBan = vConexioSONControl.LeeCampo(k_CampoFolioBan_FolDig);
                    vCodigoCuentaBan = vConexioSONControl.LeeCampo(k_CampoCodConCba_FolDig);
                    vNumeroCuentaBan = vConexioSONControl.LeeCampo(k_CampoNumCtaBan_FolDig);
                    vBaseEmpresa = vConexioSONControl.LeeCampo(k_CampoAliasBdCt_FolDig);
                    vPagadoBan = vConexioSONControl.LeeCampo(k_CampoPagadoBan_FolDig);
                    vUuid = vConexioSONControl.LeeCampo(k_CampoUuid_FolDig);
                    // A sales link is made only for received folios that have a document id, and
                    // only when Globales.gIdSistemaActual is 205. The comparison is with the exact
                    // text "Recibido".
                    if (aStatus == "Recibido" && vIdAsociado != 0 && Globales.gIdSistemaActual == 205)
                    {
                        vAsociados++;
                        // The second connection is created on first use. On later rows
                        // CancelaQuery first drops any unread result from the previous lookup.
                        if (vconexion2SONControl == null)
                        {
                            vconexion2SONControl = new ManejoTablasSQL();
                            vconexion2SONControl.AbreConexion(Globales.gStrBDSQL);
                        }
                        else
                        {
                            vconexion2SONControl.CancelaQuery();
                        }
                        // Looks up the sales document's GUID, series and folio. The series and
                        // folio are used only in the reference comment.
                        vconexion2SONControl.EjecutaQuery("Select cguiddocumento, cseriedocumento, cfolio from admDocumentos where ciddocumento = " + vIdAsociado.ToString());
                        vconexion2SONControl.LeeRegistro();

                        MetadataDocumentRef vReference1 = new MetadataDocumentRef();

                        vReference1.AggregationType = MetadataDocumentRefAggregationType.none;
                        vReference1.ApplicationType = MetadataDocumentRefApplicationType.comercial;
                        vReference1.Guid = vconexion2SONControl.LeeCampo(k_CampoGuid_Documentos);
                        vReference1.Comment = "Serie: " + vconexion2SONControl.LeeCampo(k_CampoSerie_Documentos) + ", Folio: " + vconexion2SONControl.LeeCampo(k_CampoFolio_Documentos);

                        // Without a document-service GUID, no call is made. The row is logged and
                        // counted as a failed link.
                        if (vStrGUID_DSL == "")
                        {
                            string linea1_1 = "\r\nLa asociación  con el documento de Comercial: " + vReference1.Comment + " no pudo realizarse. (" + vStrGUID_DSL + ").";
                            AdministracionArchivos.EscribirBitácora(Globales.gRutaBitacora, linea1_1);
                            vAsociaError++;
                        }
                        else
                            try
                            {
                                // A FaultException from the service is caught here and logged as a
                                // link that probably already exists. Any other exception reaches
                                // the outer catch and ends the run.
                                vClienteForFolders.SetReference(aSession, vStrGUID_DSL, vReference1);
                            }
                            catch (System.ServiceModel.FaultException)
                            {
                                string linea2_1 = "\r\nLa asociación  con el documento de Comercial: " + vReference1.Comment + " no pudo realizarse. (" + vStrGUID_DSL + "). " + "Probablamente ya se encuentra en el ADD.";
                                AdministracionArchivos.EscribirBitácora(Globales.gRutaBitacora, linea2_1);
                                vAsociaError++;
                            }
                    }
                    // A póliza number of 0 means the folio has no accounting document, so this
                    // branch is skipped.
                    MetadataDocumentRef vReference = new MetadataDocumentRef();
                    if (vNumPolizaSDK != 0)
                    {
                        vAsociados++;
                        vTipoPolizaSDK = "";
                        vStrGUID_BriteVex = "";
                        vReference = new MetadataDocumentRef();
                        // Without the SDK, the row is logged, its progress is reported here, and
                        // continue moves to the next row. The bank branch of the same row is then
                        // not reached.
                        if (aSDKInstalado == false)
                        {
                            string linea3 = "\r\nLa asociación con el documento de Contabilidad: Póliza de: " + vTipoPolizaSDK + ", Ejercicio: " + vEjercicioPolizaSDK.ToString() + ", " +
                                "Número: " + vNumPolizaSDK.ToString() + ", Empresa: " + vBaseEmpresa + " no pudo realizarse. No se encuentra instalado CONTPAQ I SDK en el equipo.";
                            AdministracionArchivos.EscribirBitácora(Globales.gRutaBitacora, linea3);
                            vAsociaError++;
                            vProgreso += 1;
                            aWorkerAsocia.ReportProgress(vProgreso);
                            continue;
                        }

                        // This runs only when the company alias differs from the last one handled.
                        // If a data connection to the previous company is open, its counter is
                        // saved to Counters and the connection is closed before the connection
                        // string is rebuilt.
                        if (vNombreBD != vBaseEmpresa)
                        {
                            vNombreBD = vBaseEmpresa;
                            vExisteBd = vConexionSONControlConteo.ExisteBd(vBaseEmpresa);
                            vAbrioEmpresa = true;
                            if (vConexionSONControlDatos != null && vConexionSONControlDatos.ExisteConexion())
                            {
                                vConexionSONControlDatos.EjecutaNonQuery("Update Counters set Next = " + vIdAutoIncremental.ToString() + " where Name = 'Id_AsocCFDI';");
                                vConexionSONControlDatos.CierraConexion();
                            }
                            if (vConexionSONControlDatos == null)
                            {
                                vConexionSONControlDatos = new ManejoTablasSQL();
                            }
                            // The second ';'-separated segment of the global connection string is
                            // replaced with the company catalog, and every segment is rejoined
                            // with a trailing ';'. Example: "Data Source=s;Initial
                            // Catalog=ctl;User Id=u" becomes "Data Source=s;Initial
                            // Catalog=EMP01;User Id=u;".
                            vCadenaConexionEmpresa = Globales.gStrBDSQL;
                            string[] datos = vCadenaConexionEmpresa.Split(';');
                            datos[1] = "Initial Catalog=" + vBaseEmpresa;
                            vCadenaConexionEmpresa = "";
                            for (int j = 0; j < datos.Count(); j++)
                            {
                                vCadenaConexionEmpresa += datos[j] + ";";
                            }
                        }

                        // The open SDK company is closed only when this row moved to a new
                        // company.
                        if (vSdkSesion != null)
                            if (vAbrioEmpresa)
                                vSdkSesion.cierraEmpresa();

                        // A session is opened for the first company that exists, or again after a
                        // company change when the new database exists. The data connection is
                        // opened with the company connection string, and vExisteTabla is refreshed
                        // there.
                        if ((vSdkSesion == null && vExisteBd) || (vExisteBd && vAbrioEmpresa))
                        {
                            vSdkSesion = new TSdkSesion();
                            vSdkSesion.firmaUsuarioParams("SUPERVISOR", "");
                            vSdkSesion.abreEmpresa(vBaseEmpresa);
                            vConexionSONControlDatos.AbreConexion(vCadenaConexionEmpresa);
                            vExisteTabla = vConexionSONControlDatos.ExisteTabla(k_NombreTabla_ConaBan);
                            if(vExisteTabla) {
                                // Loads the stored counter. If there is no Id_AsocCFDI row, one is
                                // inserted with Next=1 and the in-memory value goes up by one.
                                // Example: starting at 0, the first insert then uses id 1, two
                                // successful inserts leave 3, and 3 is saved later.
                                vConexionSONControlDatos.EjecutaQuery("Select Next from Counters where Name = '" + k_NombreIndice_ConaBan + "'");
                                if (vConexionSONControlDatos.LeeRegistro() != "END") {
                                    vIdAutoIncremental = Convert.ToInt32(vConexionSONControlDatos.LeeCampo(k_CampoGuid_Documentos));
                                } else {
                                    vConexionSONControlDatos.CancelaQuery();
                                    String vSQLContador = "Insert into Counters (Id, RowVersion, Name, Next) VALUES (" + Globales.GeneraId(k_InicioRandom, k_FinRandom).ToString() + "," +
                                       Globales.GeneraId(k_InicioRandom, k_FinRandom).ToString() + ",'" + k_NombreIndice_ConaBan + "',1);";
                                    vConexionSONControlDatos.EjecutaNonQuery(vSQLContador);
                                    vIdAutoIncremental++;
                                }
                                // Releases the reader so that the same connection can run the
                                // inserts that follow.
                                vConexionSONControlDatos.CancelaQuery();
                            }
                            // Marks that the company was opened on this row, so the bank branch
                            // does not close and reopen it. Both flags are cleared at the end of
                            // the row.
                            vConexionCreada = true;
                        }
                        if (vExisteBd && vExisteTabla)
                        {
                            // A new TSdkPoliza is bound to the session after each company change,
                            // because the session object is replaced.
                            if (vSdkPoliza == null | vAbrioEmpresa)
                            {
                                vSdkPoliza = new TSdkPoliza();
                                vSdkPoliza.setSesion(vSdkSesion);
                            }

                            // Maps the type code to the label used in log text, in the reference
                            // comment, and as the tipo attribute of the table record. Codes
                            // outside 1 to 5 become "Otro".
                            switch (vIdMonedaSDK)
                            {
                                case 1:
                                vTipoPolizaSDK = "Ingeso";
                                break;
                                case 2:
                                vTipoPolizaSDK = "Egreso";
                                break;
                                case 3:
                                vTipoPolizaSDK = "Diario";
                                break;
                                case 4:
                                vTipoPolizaSDK = "Orden";
                                break;
                                case 5:
                                vTipoPolizaSDK = "Estadistica";
                                break;
                                default:
                                vTipoPolizaSDK = "Otro";
                                break;
                            }

                            // The SDK finds the póliza by exercise, period, type code and number.
                            // An empty result is treated below as a failed link.
                            vStrGUID_BriteVex = vSdkPoliza.consultaGuid_buscaPorLlavePoliza_Tipo(vEjercicioPolizaSDK, vPeriodoPolizaSDK, vIdMonedaSDK, vNumPolizaSDK);

                            vReference.AggregationType = MetadataDocumentRefAggregationType.none;
                            vReference.ApplicationType = MetadataDocumentRefApplicationType.contabilidad;
                            vReference.Guid = vStrGUID_BriteVex;
                            vReference.Comment = "Póliza de: " + vTipoPolizaSDK + ", Ejercicio: " + vEjercicioPolizaSDK.ToString();
                            // The Comment of vReference is built in steps: the type and exercise
                            // first, then the number and company through vReference1, and finally
                            // the GUID.
                            MetadataDocumentRef vReference1 = vReference;
                            vReference1.Comment += ", Número: " + vNumPolizaSDK.ToString() + ", Empresa: " + vBaseEmpresa;
                            vReference.Comment += ", GUID: " + vReference.Guid;
                        }
                        // With no AsocCFDIs table, the link is not sent to the document service.
                        // The row is counted both as a failed link and as a table error.
                        if (vExisteTabla)
                        {
                            // A missing folio GUID or a missing póliza GUID is logged and counted
                            // in both error totals without calling the service.
                            if (vStrGUID_DSL == "" || vStrGUID_BriteVex == "")
                            {
                                string linea4 = "\r\nLa asociación con el documento de Contabilidad: Póliza de: " + vTipoPolizaSDK + ", Ejercicio: " + vEjercicioPolizaSDK.ToString() + ", " +
                                    "Número: " + vNumPolizaSDK.ToString() + ", Empresa: " + vBaseEmpresa + " no pudo realizarse. (" + vStrGUID_DSL + ")";
                                AdministracionArchivos.EscribirBitácora(Globales.gRutaBitacora, linea4);
                                vAsociaError++;
                                vAsociaTablaContaBanError++;
                            }
                            else
                                try
                                {
                                    // The table row is written only after SetReference succeeds.
                                    // If the service raises a fault, no table row is added.
                                    vClienteForFolders.SetReference(aSession, vStrGUID_DSL, vReference);
                                    AgregaRegistroTablaContaBan(vConexionSONControlDatos, vTipoPolizaSDK, vPagadoBan, vStrGUID_BriteVex, vUuid, vReference.Comment, "Contabilidad");
                                }
                                catch (System.ServiceModel.FaultException)
                                {
                                    string linea5 = "\r\nLa asociación con el documento de Contabilidad: Póliza de: " + vTipoPolizaSDK + ", Ejercicio: " + vEjercicioPolizaSDK.ToString() + ", Número: " +
                                        vNumPolizaSDK.ToString() + ", Empresa: " + vBaseEmpresa + " no pudo realizarse. (" + vStrGUID_DSL + "). Probablemente ya se encuentra en el ADD.";
                                    AdministracionArchivos.EscribirBitácora(Globales.gRutaBitacora, linea5);
                                    vAsociaError++;
                                    vAsociaTablaContaBanError++;
                                }
                        }
                        else
                        {
                            string linea6 = "\r\nLa asociación con el documento de Contabilidad: Póliza de: " + vTipoPolizaSDK + ", Ejercicio: " + vEjercicioPolizaSDK.ToString() + ", Número: " + vNumPolizaSDK.ToString() + ", " +
                                    "Empresa: " + vBaseEmpresa + " no pudo realizarse. (" + vStrGUID_DSL + "). No existe o no pudo establecerse una conexión con la tabla " + k_NombreTabla_ConaBan + ".";
                            AdministracionArchivos.EscribirBitácora(Globales.gRutaBitacora, linea6);
                            vAsociaError++;
                            vAsociaTablaContaBanError++;
                        }
                    }
                    // A bank document id of 0 means the folio has no bank document, so this branch
                    // is skipped.
                    if (vIdDocumentoBancoSDK != 0)
                    {
                        vAsociados++;
                        vStrGUID_Bancos = "";
                        MetadataDocumentRef vReference2 = new MetadataDocumentRef();
                        // As in the accounting branch, a missing SDK logs the row, reports its
                        // progress, and skips to the next row.
                        if (aSDKInstalado == false)
                        {
                            string linea7 = "\r\nLa asociación con el documento Bancario: Documento de: " + vIdDocumentoBancoSDK.ToString() + ", Número de Cta. Bancaria: " + vNumeroCuentaBan + " , " +
                                "Descripcion tipo Docto: " + vDescripcionConcepto + ", Folio Bancario: " + vFolioDocumentoBan + " no pudo realizarse. No se encuentra instalado CONTPAQ I SDK en el equipo.";
                            AdministracionArchivos.EscribirBitácora(Globales.gRutaBitacora, linea7);
                            vAsociaError++;
                            vProgreso += 1;
                            aWorkerAsocia.ReportProgress(vProgreso);
                            continue;
                        }

                        if (vNombreBD != vBaseEmpresa)
                        {
                            vNombreBD = vBaseEmpresa;
                            vExisteBd = vConexionSONControlConteo.ExisteBd(vBaseEmpresa);
                            vAbrioEmpresa = true;
                            // On a company change, the counter is saved and the connection closed
                            // only if the accounting branch did not already open this company on
                            // the same row. That case is shown by vConexionCreada being false.
                            if ((vConexionSONControlDatos != null && vConexionSONControlDatos.ExisteConexion()) && vAbrioEmpresa && vConexionCreada==false)
                            {
                                vConexionSONControlDatos.EjecutaNonQuery("Update Counters set Next = " + vIdAutoIncremental.ToString() + " where Name = 'Id_AsocCFDI';");
                                vConexionSONControlDatos.CierraConexion();
                            }
                            if (vConexionSONControlDatos == null)
                            {
                                vConexionSONControlDatos = new ManejoTablasSQL();
                            }
                            // The connection string is rebuilt only when this branch is the one
                            // opening the company. Otherwise the string built by the accounting
                            // branch is still the current one.
                            if (vConexionCreada==false)
                            {
                                vCadenaConexionEmpresa = Globales.gStrBDSQL;
                                string[] datos = vCadenaConexionEmpresa.Split(';');
                                datos[1] = "Initial Catalog=" + vBaseEmpresa;
                                vCadenaConexionEmpresa = "";
                                for (int j = 0; j < datos.Count(); j++)
                                {
                                    vCadenaConexionEmpresa += datos[j] + ";";
                                }
                            }
                        }
                        if (vSdkSesion != null)
                        {
                            if (vAbrioEmpresa && vConexionCreada==false)
                            {
                                vSdkSesion.cierraEmpresa();
                            }
                        }
                        // Like the accounting branch, except that a company change already handled
                        // earlier on this row does not open a new session.
                        if ((vSdkSesion == null && vExisteBd) || (vExisteBd && vAbrioEmpresa && vConexionCreada == false))
                        {
                            vSdkSesion = new TSdkSesion();
                            vSdkSesion.firmaUsuarioParams("SUPERVISOR", "");
                            vSdkSesion.abreEmpresa(vBaseEmpresa);
                            vConexionSONControlDatos.AbreConexion(vCadenaConexionEmpresa);
                            vExisteTabla = vConexionSONControlDatos.ExisteTabla(k_NombreTabla_ConaBan);
                            if (vExisteTabla)
                            {
                                vConexionSONControlDatos.EjecutaQuery("Select Next from Counters where Name = '" + k_NombreIndice_ConaBan + "'");
                                if (vConexionSONControlDatos.LeeRegistro() != "END")
                                {
                                    vIdAutoIncremental = Convert.ToInt32(vConexionSONControlDatos.LeeCampo(k_CampoGuid_Documentos));
                                }
                                else
                                {
                                    vConexionSONControlDatos.CancelaQuery();
                                    String vSQLContador = "Insert into Counters (Id, RowVersion, Name, Next) VALUES (" + Globales.GeneraId(k_InicioRandom, k_FinRandom).ToString() + "," +
                                       Globales.GeneraId(k_InicioRandom, k_FinRandom).ToString() + ",'" + k_NombreIndice_ConaBan + "',1);";
                                    vConexionSONControlDatos.EjecutaNonQuery(vSQLContador);
                                    vIdAutoIncremental++;
                                }
                                vConexionSONControlDatos.CancelaQuery();
                            }
                        }
                        if (vExisteBd && vExisteTabla)
                        {
                            // After a company change, the check and account objects are created
                            // again and bound to the new session.
                            if (vSdkCheque == null | vAbrioEmpresa)
                            {
                                vSdkCheque = new TSdkCheque();
                                vSdkCheque.setSesion(vSdkSesion);
                            }

                            if (vSdkCblCheque == null | vAbrioEmpresa)
                            {
                                vSdkCblCheque = new TSdkCuentaCheque();
                                vSdkCblCheque.setSesion(vSdkSesion);
                            }
                            // The account is found by the number stored in cnumctaban, and its SDK
                            // Id is used to look up the bank document. The GUID lookup also uses
                            // the document id, the concept code and the bank folio.
                            vSdkCblCheque.buscaPorCodigo(vNumeroCuentaBan);
                            vIdCuentaBanco = vSdkCblCheque.Id;
                            vStrGUID_Bancos = vSdkCheque.consultaGuid_buscaPorLlaveDocto(vIdCuentaBanco, vIdDocumentoBancoSDK, vCodigoCuentaBan, vFolioDocumentoBan);

                            vReference2.AggregationType = MetadataDocumentRefAggregationType.none;
                            vReference2.ApplicationType = MetadataDocumentRefApplicationType.bancos;
                            vReference2.Guid = vStrGUID_Bancos;
                            vReference2.Comment = "Documento de: " + vIdDocumentoBancoSDK.ToString() + ", Número de Cta. Bancaria: " + vNumeroCuentaBan;
                            // vReference1 is assigned from vReference2 before its Comment is
                            // extended with the concept description and the bank folio.
                            MetadataDocumentRef vReference1 = vReference2;
                            vReference1.Comment += ", Descripcion tipo Docto: " + vDescripcionConcepto + ", Folio Bancario: " + vFolioDocumentoBan;
                        }
                        if (vExisteTabla)
                        {
                            // The checks and the error counts follow the accounting branch: a
                            // missing GUID, a service fault and a missing table each add to both
                            // error totals.
                            if (vStrGUID_DSL == "" || vStrGUID_Bancos == "")
                            {
                                string linea8 = "\r\nLa asociación con el documento Bancario: Documento de: " + vIdDocumentoBancoSDK.ToString() + ", Número de Cta. Bancaria: " + vNumeroCuentaBan + " , " +
                                "Descripcion tipo Docto: " + vDescripcionConcepto + ", Folio Bancario: " + vFolioDocumentoBan + " no pudo realizarse. (" + vStrGUID_DSL + ")";
                                AdministracionArchivos.EscribirBitácora(Globales.gRutaBitacora, linea8);
                                vAsociaError++;
                                vAsociaTablaContaBanError++;
                            }
                            else
                                try
                                {
                                    vClienteForFolders.SetReference(aSession, vStrGUID_DSL, vReference2);
                                    // The concept description is passed as the tipo attribute, and
                                    // "Bancos" as the application type.
                                    AgregaRegistroTablaContaBan(vConexionSONControlDatos, vDescripcionConcepto, vPagadoBan, vStrGUID_Bancos, vUuid, vReference2.Comment, "Bancos");
                                }
                                catch (System.ServiceModel.FaultException)
                                {
                                    string linea9 = "\r\nLa asociación con el documento Bancario: Documento de: " + vIdDocumentoBancoSDK.ToString() + ", Número de Cta. Bancaria: " + vNumeroCuentaBan + " , " +
                                    "Descripcion tipo Docto: " + vDescripcionConcepto + ", Folio Bancario: " + vFolioDocumentoBan + " no pudo realizarse. (" + vStrGUID_DSL + "). Probablemente ya se encuentra en el ADD.";
                                    AdministracionArchivos.EscribirBitácora(Globales.gRutaBitacora, linea9);
                                    vAsociaError++;
                                    vAsociaTablaContaBanError++;
                                }
                        }
                        else
                        {
                            string linea10 = "\r\nLa asociación con el documento Bancario: Documento de: " + vIdDocumentoBancoSDK.ToString() + ", Número de Cta. Bancaria: " + vNumeroCuentaBan + " , Descripcion tipo Docto: " + vDescripcionConcepto + ", "+
                                "Folio Bancario: " + vFolioDocumentoBan + " no pudo realizarse. (" + vStrGUID_DSL + "). No existe o no pudo establecerse una conexión con la tabla " + k_NombreTabla_ConaBan + ".";
                            AdministracionArchivos.EscribirBitácora(Globales.gRutaBitacora, linea10);
                            vAsociaError++;
                            vAsociaTablaContaBanError++;
                        }
                    }
                    // Progress goes up once per row, whatever number of links the row produced.
                    // Clearing the flags makes the next row treat its company as already open
                    // unless the alias changes.
                    vProgreso += 1;
                    aWorkerAsocia.ReportProgress(vProgreso);
                    vAbrioEmpresa = false;
                    vConexionCreada = false;
                }

                // Closes the last SDK company and saves the in-memory counter for the company
                // whose connection is still open.
                if (vSdkSesion != null)
                    vSdkSesion.cierraEmpresa();

                if (vConexionSONControlDatos != null && vConexionSONControlDatos.ExisteConexion())
                {
                    vConexionSONControlDatos.EjecutaNonQuery("Update Counters set Next = " + vIdAutoIncremental.ToString() + " where Name = 'Id_AsocCFDI';");
                }

                // Writes the run totals to the log. Each message uses aStatus followed by "s".
                AdministracionArchivos.EscribirBitácora(Globales.gRutaBitacora, "\r\nDocumentos " + aStatus + "s para asociar: " + vAsociados +
                "\r\nDocumentos " + aStatus + "s con error al asociar: " + vAsociaError +
                "\r\nDocumentos " + aStatus + "s CFDI para asociar en la tabla " + k_NombreTabla_ConaBan + ": " + vAsociados +
                "\r\nDocumentos " + aStatus + "s CFDI con error al asociar en la tabla " + k_NombreTabla_ConaBan + ": " + vAsociaTablaContaBanError + "\r\n");

                // Without the SDK, every accounting and bank link was skipped, so a note about
                // installing the SDK is added after the totals.
                if (aSDKInstalado == false)
                {
                    AdministracionArchivos.EscribirBitácora(Globales.gRutaBitacora, "\r\nSu sistema tiene problemas con el SDK de Contabilidad/Bancos. Por favor verifique que se encuentre instalado y que su versión sea igual o superior a 7.3. Una vez que se asegure de ello, vuelva a ejecutar el convertidor.");
                }
            }
            catch (Exception error)
            {
                // On any unexpected error, the counter is still saved if a company connection is
                // open, so ids already used are not handed out again. A failure while saving is
                // logged, and then the worker is asked to cancel.
                Globales.gError = "Error en el proceso de asociación";
                AdministracionArchivos.EscribirBitácora(Globales.gRutaBitacora, error.ToString());
                if (vConexionSONControlDatos != null && vConexionSONControlDatos.ExisteConexion())
                {
                    try
                    {
                        vConexionSONControlDatos.CancelaQuery();
                        vConexionSONControlDatos.EjecutaNonQuery("Update Counters set Next = " + vIdAutoIncremental.ToString() + " where Name = 'Id_AsocCFDI';");
                    }
                    catch (Exception errorContador)
                    {
                        AdministracionArchivos.EscribirBitácora(Globales.gRutaBitacora, errorContador.ToString());
                    }
                }
                aWorkerAsocia.CancelAsync();
            }
        }

        /// <summary>
        /// Inserts one AsocCFDIs row, using vIdAutoIncremental as its id. Its columns are: the id,
        /// a random number, the document GUID, the UUID, an XML reference, the application type and
        /// k_Reconstruir. The row is added only when there is a UUID.
        /// </summary>
        private void AgregaRegistroTablaContaBan(ManejoTablasSQL aConexion, String aTipoDocto, String aEstadoPagado, String aGuidRef, String aUUID, String aReferencia, String aAppType)
        {
            // A folio without a UUID adds no row and is not counted as an error.
            if (aUUID == "")
            {
                return;
            }
            String vSQLRegistroProcesar = "";
            XDocument vXmlReferencia = new XDocument();
            // XDocument.ToString() leaves out the declaration, so the insert joins the declaration
            // and the document text by hand.
            vXmlReferencia.Declaration = new XDeclaration("1.0", "UTF-8", "yes");
            // The XML has a single Documento element whose attributes hold the document type, the
            // paid state, the reference comment and the GUID.
            XElement vReferenciaCabecera = new XElement("Referencia", new XElement("Documento", new XAttribute("tipo", aTipoDocto), new XAttribute("edopago", aEstadoPagado), new XAttribute("cadReferencia", aReferencia), new XAttribute("guid", aGuidRef)));
                    vXmlReferencia.Add(vReferenciaCabecera);
            // The values are positional, so their order must match the table's column order.
            // Single quotes are doubled in the GUID, the UUID and the XML text. aAppType is not
            // escaped because the callers pass fixed words.
            vSQLRegistroProcesar = "Insert into " + k_NombreTabla_ConaBan + " Values (" + vIdAutoIncremental.ToString() + "," + Globales.GeneraId(k_InicioRandom, k_FinRandom).ToString() + ",'" + (aGuidRef ?? "").Replace("'", "''") +
                "', '" + aUUID.Replace("'", "''") + "','" + (vXmlReferencia.Declaration + vXmlReferencia.ToString()).Replace("'", "''") + "','" + aAppType + "','" + k_Reconstruir + "');";
            // Any text returned by EjecutaNonQuery is treated as a failure. The counter is then
            // left unchanged, so the next insert reuses the same id.
            if (aConexion.EjecutaNonQuery(vSQLRegistroProcesar) != "")
            {
                String vMensaje = "\r\nLa asociación: " + aReferencia + ", UUID: " + aUUID + " no pudo realizarse en la tabla " + k_NombreTabla_ConaBan + ".";
                AdministracionArchivos.EscribirBitácora(Globales.gRutaBitacora, vMensaje);
                vAsociaTablaContaBanError++;
                return;
            }
            else
            {
                // The id advances only after a successful insert, and the constructor later saves
                // this value as Counters.Next.
                vIdAutoIncremental++;
            }
        }
    }
}
