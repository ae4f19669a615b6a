using System;
using System.Linq;
using System.Text;
using DSLCommon;
using Importador_Documentos;
using System.ComponentModel;
using System.Data;

namespace Importador_Documentos
{
    /// <summary>
    /// The constructor queues the matched documents for upload. DocumentosNoEncontrados logs the
    /// folio records that have no stored XML.
    /// </summary>
    class ProcesoActualizacionTablas
    {
        #region Constantes
        //Campos admFoliosDigitales
        const System.Int32 k_CampoIdDoctoDSL_FolDig = 0;

        //Campos admSecudoc
        const System.Int32 k_CampoXml_Secudoc = 1;

        //Campos admPArametros
        const System.Int32 k_CampoRfc_Param = 0;

        //Declaracion de constantes
        const System.Int32 k_NumRegistros_Query = 0;

        //k_CampoDocValidar2008
        const System.Int32 k_CampoEstado_FolDig = 0;
        const System.Int32 k_CampoSerie_FolDig = 1;
        const System.Int32 k_CampoFolio_FolDig = 2;
        const System.Int32 k_CampoSerieRec_FolDig = 3;
        const System.Int32 k_CampoFolioRec_FolDig = 4;
        const System.Int32 k_CampoFecha_FolDig = 5;

        //Collate Español
        const string k_Collate_SQL = "collate Modern_Spanish_CI_AS";
        #endregion
        /// <summary>
        /// Método que inicializa las variables
        /// </summary>
        /// <param name="aWorkerBusca">Se obtiene el progressbar de avance</param>
        /// <param name="aStatus">Se obtiene el estatus que se debe actualizar (Emitido o Recibido)</param>
        public ProcesoActualizacionTablas(BackgroundWorker aWorkerBusca, string aStatus)
        {
            ManejoTablasSQL SQL; //Manejo de tabla SQL
            int numRegistrosProcesados = 0; //Contador de registros actualizados
            string query; //Se declara la variable que contendrá la consulta

            //Declaración de variables según el Status
            string serie = "", folio = "", condicion = "";

            //Se asigna el valor según el estatus se
            if (aStatus == "Emitido")
            {
                serie = "cserie";
                folio = "cfolio";
                // Emitted records have cestado 2..10 and received records have cestado above 10.
                // The received branch uses the receiver's series and folio columns.
                condicion = "F.cestado > 1 AND F.cestado < 11";
            }
            else
            {
                serie = "cserierec";
                folio = "cfoliorec";
                condicion = "F.cestado > 10";
            }

            try
            {
                SQL = new ManejoTablasSQL(); //Se inicializa el obtjeto de tablas SQL
                SQL.AbreConexion(Globales.gStrBDSQL); //Se abre la conexión SQL

                //Si el tipo de actualización es por ciddocaldi
                if (Globales.gTipoConversion == 0)
                {
                    query = "Select count (*) from admFoliosDigitales F inner join admSecudoc S on ";
                    query += "F.CIDDOCALDI = S.ciddocaldi where " + condicion + ";";
                    query += "Select F.CIDDOCTODSL, S.cxml from admFoliosDigitales F inner join admSecudoc S on ";
                    query += "F.CIDDOCALDI = S.ciddocaldi where " + condicion + " order by F.CIDDOCALDI;";
                }
                else
                {
                    query = "Select count(*) from admFoliosDigitales F inner join admSecudoc S on F." + serie + " "  + k_Collate_SQL + " = S.cserie " + k_Collate_SQL + " ";
                    // The date and time columns are added together to rebuild the same datetime
                    // that was stored in admSecudoc.cfecha, so a difference of even one second
                    // means no match.
                    query += "and F." + folio + " = S.cfolio and (F.cfechaemi + F.choraemi) = S.cfecha where " + condicion + ";";
                    query += "Select F.ciddoctodsl, S.cxml from ";
                    query += "admFoliosDigitales F inner join admSecudoc S on F." + serie + " " + k_Collate_SQL + " = S.cserie " + k_Collate_SQL + " ";
                    query += "and F." + folio + " = S.cfolio and (F.cfechaemi + F.choraemi) = S.cfecha where " + condicion + " order by F.ciddoctodsl;";
                }

                SQL.EjecutaQuery(query); //Se ejecuta el query
                SQL.LeeRegistro(); //Se leé el registro con el total de registros

                // The total is saved both in the globals and in the records file, so an
                // interrupted run can be resumed.
                if (aStatus == "Emitido")
	            {
		            Globales.gTotalRegistrosEmitidos = Convert.ToInt32(SQL.LeeCampo(0));
                    AdministracionArchivos.EscribeValorRegistros("TotalRegistrosEmitido", Globales.gTotalRegistrosEmitidos.ToString(), Globales.gRutaArchivoRegistros);
	            }
                else
                {
                    Globales.gTotalRegistrosRecibidos = Convert.ToInt32(SQL.LeeCampo(0));
                    AdministracionArchivos.EscribeValorRegistros("TotalRegistrosRecibido", Globales.gTotalRegistrosRecibidos.ToString(), Globales.gRutaArchivoRegistros);
                }

                //Se agrega el número de registros encontrados
                aWorkerBusca.ReportProgress(Convert.ToInt32(SQL.LeeCampo(0)));

                SQL.SiguienteResultado(); //Se apunta al siguiente resultado

                //Si es emitido primero actualiza los emitidos
                if (aStatus == "Emitido")
                {
                    //Se alimenta la lista a partir del último documento cargado
                    for (int consInd = 0; consInd < Globales.gRegistroActualEmitidos; consInd++)
                    {
                        aWorkerBusca.ReportProgress(numRegistrosProcesados);
                        SQL.LeeRegistro(); //Se lee el registro actual
                        numRegistrosProcesados++; //Se incrementa un registro procesado
                    }//Fin for
                }
                else
                {
                    //Se alimenta la lista a partir del último documento cargado
                    for (int consInd = 0; consInd < Globales.gRegistroActualRecibidos; consInd++)
                    {
                        SQL.LeeRegistro(); //Se lee el registro actual
                        numRegistrosProcesados++; //Se incrementa un registro procesado
                        aWorkerBusca.ReportProgress(numRegistrosProcesados);
                    }//Fin for
                }

                while (SQL.LeeRegistro() != "END") //Si no se ha llegado al final de la tabla
                {
                    UploadDocument nuevoDocSearch = new UploadDocument(); //Instancia nuevo busqueda de documento

                    //Se extrae el xml y se le asigna el ID
                    System.Byte[] documento = new UTF8Encoding().GetBytes(SQL.LeeCampo(k_CampoXml_Secudoc));
                    nuevoDocSearch.fileCompressed = DSLCommon.Serializer.Compress(documento);
                    nuevoDocSearch.guidDocument = SQL.LeeCampo(k_CampoIdDoctoDSL_FolDig) ;
                    // The file name comes from the digital folio GUID, not from the series or
                    // folio.
                    nuevoDocSearch.fileName = nuevoDocSearch.guidDocument + ".xml";

                    Globales.gListaDocumentos.Add(nuevoDocSearch);

                    //Se incrementa el número de registros procesados
                    numRegistrosProcesados++;

                    //La barra de avance
                    aWorkerBusca.ReportProgress(numRegistrosProcesados);
                } //Fin while
                
                SQL.CancelaQuery(); //Se cancela el query
            }
            catch (Exception ex)
            {
                Globales.gError = "Error desconocido en el \"Proceso de Actualización de Tablas\"";
                //Se escribe el error en bitácora
                AdministracionArchivos.EscribirBitácora(Globales.gRutaBitacora, ex.ToString());
                aWorkerBusca.CancelAsync(); //Se cancela el proceso
            }
        } //Fin ProcesoActualizacionTablas

        /// <summary>
        /// Método que obtiene los documentos que no se encontraron en secudoc
        /// </summary>
        /// <param name="aWorkerEscribeDocumentos">Se obtiene la barra de avance</param>
        public static void DocumentosNoEncontrados(BackgroundWorker aWorkerEscribeDocumentos)
        {
            // In series and folio mode, not-found documents are not logged and only the records
            // file is deleted.
            if (Globales.gTipoConversion == 1) //Si la conversión es por serie y folio
            {
                //Se elimina el archivo registro
                AdministracionArchivos.EliminaArchivo(Globales.gRutaArchivoRegistros);
            }
            else
            {
                ManejoTablasSQL SQL; //Manejo de tabla SQL
                string query = ""; //Se declara la variable query
                string nvaSerie = ""; //Se declara la variable de la serie
                string nvoFolio = ""; //Se declara la variable de la nvoFolio
                string fecha = ""; //Se declara la variable de la fecha
                string bitacora = ""; //Se declara la variable para la bitácora
                int NumRegistrosEncontrados = 0; //Se declara la variable de el número de registros encontrados
                int NumDocPendGuardar = 0; //Se declara la variable que contendrá el número de documentos que no se han escrito en la bitácora

                try
                {

                    //Inicializa los objetos
                    SQL = new ManejoTablasSQL();
                    SQL.AbreConexion(Globales.gStrBDSQL); //Se abre la conexión SQL

                    //Si es por Id
                    if (Globales.gTipoConversion == 0)
                    {
                        //Valida el XML en caso de que sea para industriales se toma el cestrad como 2008 si no el cofi 
                        if (Globales.gIdSistemaActual == 205 || Globales.gIdSistemaActual == 202)
                        {
                            query = "Select count (*) from admFoliosDigitales F left join admSecudoc S on ";
                            query += "F.CIDDOCALDI = S.ciddocaldi where F.CESTADO > 1 and s.ciddocaldi is null and cestrad <> 1;";

                            query += "Select F.cestado, F.cserie, F.cfolio, F.cserierec, F.cfoliorec, (F.cfechaemi + F.choraemi) as fecha from ";
                            query += "admFoliosDigitales F left join admSecudoc S on ";
                            query += "F.CIDDOCALDI = S.ciddocaldi where F.CESTADO > 1 and s.ciddocaldi is null and cestrad <> 1;";
                        }
                        else
                        {
                            query = "Select count (*) from admFoliosDigitales F left join admSecudoc S on ";
                            query += "F.CIDDOCALDI = S.ciddocaldi where F.CESTADO > 1 and s.ciddocaldi is null;";

                            query += "Select F.cestado, F.cserie, F.cfolio, F.cserierec, F.cfoliorec, (F.cfechaemi + F.choraemi) as fecha from ";
                            query += "admFoliosDigitales F left join admSecudoc S on ";
                            query += "F.CIDDOCALDI = S.ciddocaldi where F.CESTADO > 1 and s.ciddocaldi is null;";
                        }  
                    }
                    else //Si es por serie y folios
                    {
                        query = "Select COUNT (*) from admFoliosDigitales F left outer join admSecudoc S on ";
                        // When cfoliorec is 0 the record is emitted, so its own series and folio
                        // are used. Otherwise the receiver's are used. Rows with both folios equal
                        // to 0 are excluded.
                        query += "(CASE f.cfoliorec WHEN 0 THEN F.cserie ELSE F.CSERIEREC END) "+k_Collate_SQL+" = S.cserie " + k_Collate_SQL + " ";
                        query += "and (CASE f.cfoliorec WHEN 0 THEN F.cfolio ELSE F.cfoliorec END) = S.cfolio ";
                        query += "and (F.cfechaemi + F.choraemi) = S.cfecha where ";
                        query += "S.cfolio is null and F.cestado > 1 and (F.cfolio > 0 or F.CFOLIOREC > 0);";

                        query += "Select F.cestado, F.cserie, F.cfolio, F.cserierec, F.cfoliorec, (F.cfechaemi + F.choraemi) as fecha ";
                        query += "from admFoliosDigitales F left outer join admSecudoc S on ";
                        query += "(CASE f.cfoliorec WHEN 0 THEN F.cserie ELSE F.CSERIEREC END) " + k_Collate_SQL + " = S.cserie " + k_Collate_SQL + " ";
                        query += "and (CASE f.cfoliorec WHEN 0 THEN F.cfolio ELSE F.cfoliorec END) = S.cfolio ";
                        query += "and (F.cfechaemi + F.choraemi) = S.cfecha where ";
                        query += "S.cfolio is null and F.cestado > 1 and (F.cfolio > 0 or F.CFOLIOREC > 0);";
                    }
                    
                    SQL.EjecutaQuery(query); //Se ejecuta el query
                    SQL.LeeRegistro(); //Se leé el registro con el total de registros
                    NumRegistrosEncontrados = Convert.ToInt32(SQL.LeeCampo(ProcesoActualizacionTablas.k_NumRegistros_Query));
                    aWorkerEscribeDocumentos.ReportProgress(NumRegistrosEncontrados);

                    SQL.SiguienteResultado(); //Se apunta al siguiente resultado

                    //Mientras haya registros
                    while (SQL.LeeRegistro() != "END")
                    {
                        NumDocPendGuardar++; //Se incrementa el número de documentos pendientes de guardar en bitácora

                        //Si es en recibido
                        if (Convert.ToInt32(SQL.LeeCampo(ProcesoActualizacionTablas.k_CampoEstado_FolDig)) > 10)
                        {
                            //Se leé la serie y folio recibido
                            nvaSerie = SQL.LeeCampo(ProcesoActualizacionTablas.k_CampoSerieRec_FolDig);
                            nvoFolio = SQL.LeeCampo(ProcesoActualizacionTablas.k_CampoFolioRec_FolDig);
                        }
                        else
                        {
                            //Se lee la serie y folio emitido
                            nvaSerie = SQL.LeeCampo(ProcesoActualizacionTablas.k_CampoSerie_FolDig);
                            nvoFolio = SQL.LeeCampo(ProcesoActualizacionTablas.k_CampoFolio_FolDig);
                        }

                        //Obtiene la información de la fecha
                        fecha = SQL.LeeCampo(ProcesoActualizacionTablas.k_CampoFecha_FolDig);

                        bitacora += "\r\nEl documento Serie = " + nvaSerie + ", Folio = " + nvoFolio + ", Fecha y hora = " + fecha + " no se encontró en secudoc.";

                        // The log is written in batches of 20 lines to limit file writes. The
                        // remainder is written after the loop.
                        if (NumDocPendGuardar == 20) //Si hay 20 documentos pendientes
                        {
                            NumDocPendGuardar = 0; //Reinicia el contador
                            AdministracionArchivos.EscribirBitácora(Globales.gRutaBitacora, bitacora); //Se guarda el error en la bitácora
                            bitacora = ""; //Reinicia la variable para guardar en bitácora
                        }
                    } //Fin while

                    if (bitacora != "") //Si todavía hay documentos para guardar
                    {
                        AdministracionArchivos.EscribirBitácora(Globales.gRutaBitacora, bitacora); //Se guarda el error en la bitácora
                    }

                    // The count comes from the first statement, so it can differ from the number
                    // of lines logged if the data changed between the two statements.
                    AdministracionArchivos.EscribirBitácora(Globales.gRutaBitacora, "\r\nNúmero de registros no encontrados en secudoc: " + NumRegistrosEncontrados.ToString()); //Se guarda el total en la bitácora
                }
                catch (Exception ex)
                {
                    Globales.gError = "Error desconocido en el proceso de \"Actualización de la bitácora\"";
                    //Se escribe el error en bitácora
                    AdministracionArchivos.EscribirBitácora(Globales.gRutaBitacora, ex.ToString());  //Se guarda el error en la bitácora
                    aWorkerEscribeDocumentos.CancelAsync(); //Se cancela el proceso
                }
            }
        } //Fin DocumentosNoEncontrados
    }
}
