/*
 * Marks emitted documents as cancelled in a remote metadata service and logs the outcome.
 * execQuery opens the SQL connection and runs two statements in one batch. getCountDocuments reads
 * the first result set, and getCancelDocuments advances to the second, builds CancelDocEntity
 * objects and closes the connection, so these three calls must run in that order. The list is sent
 * through RestServicesLayer.setMetadata, and the JSON reply is split by each element's isUpdate
 * flag so that failures can be logged with their UUID.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Importador_Documentos.RestServices;
using Newtonsoft.Json;

namespace Importador_Documentos
{
    /// <summary>
    /// Clase que contiene todos los metodos para realizar la actualización de metadata en documentos cancelados
    /// </summary>
    public class CancelaDocumentos
    {
        #region Atributos
        /// <summary>
        /// Variable para utilizar la clase ManejoTablasSQL
        /// </summary>
        ManejoTablasSQL lTablasSql;
        #endregion
        /// <summary>
        /// Constantes para obtener valor de campos sql
        /// </summary>
        private const int k_NumRegistros_Query = 0;
        /// <summary>
        /// Column positions within the second SELECT, in the order that getQueryCancel lists them;
        /// reordering that column list requires changing these values.
        /// </summary>
        private const int k_CampoCIDDOCTODSL = 0;
        private const int k_CampoCUUID = 1;
        private const int k_CampoCFECHACANC = 2;
        private const int k_CampoCAUTUSBA01 = 3;

        #region Constructor
        /// <summary>
        /// Constructor de la clase
        /// </summary>
        public CancelaDocumentos()
        {
            // Each instance has its own table handler; execQuery opens the connection on it and
            // getCancelDocuments closes it.
            lTablasSql = new ManejoTablasSQL();
        }
        #endregion
        #region Metodos

        /// <summary>
        /// Metodo para procesar la actualización de documentos cancelados
        /// </summary>
        public void processCancelDocuments() {
            RestServicesLayer lrestSevices = new RestServicesLayer();
            // execQuery returns an empty string on success, so any other text ends the process
            // here without writing to the log.
            if (!execQuery().Equals("")) {
                return ;
            }

            // The count must be read before getCancelDocuments, because that method moves on to
            // the next result set.
            var countDocuments = getCountDocuments();
            var lDocuments = getCancelDocuments();

            var result = lrestSevices.setMetadata(Globales.gGUIDDSL, lDocuments);

            // A "400" reply is taken to mean that the installed components lack the SQL update
            // services, as the logged message states.
            if (result.Equals("400")) {
                AdministracionArchivos.EscribirBitácora(Globales.gRutaBitacora, "\r\nDocumentos cancelados");
                AdministracionArchivos.EscribirBitácora(Globales.gRutaBitacora, "\r\nLa versión de componentes actual no cuenta con los servicios de SQL para actualizar los documentos\r\n");
                return;
            }

            // The reply is deserialized without a fixed type so that the dynamic access to
            // isUpdate and guidDocument below can work on the parsed JSON.
            dynamic lvariable = JsonConvert.DeserializeObject<object>(result);

            if (lvariable == null) {
                AdministracionArchivos.EscribirBitácora(Globales.gRutaBitacora, "\r\nDocumentos cancelados");
                AdministracionArchivos.EscribirBitácora(Globales.gRutaBitacora, "\r\nOcurrio un problema al consumir el servicio para actualizar la Metadata de los documentos\r\n");
                return;
            }

            this.getUpdatedCanceledDocument(lvariable, true);
            // Only the elements whose isUpdate is false are kept; their count and identifiers go
            // to the log.
            var notUpdated = this.getUpdatedCanceledDocument(lvariable, false);
            AdministracionArchivos.EscribirBitácora(Globales.gRutaBitacora, "\r\nDocumentos Emitidos para actualizar estado Cancelado: " + countDocuments);
            AdministracionArchivos.EscribirBitácora(Globales.gRutaBitacora, "\r\nDocumentos Emitidos con error al actualizar estado Cancelado: " + notUpdated.Count + "\r\n");

            if (notUpdated.Count > 0) {

                AdministracionArchivos.EscribirBitácora(Globales.gRutaBitacora, "Lista de documentos Emitidos con error al actualizar estado Cancelado: ");

                for (int i = 0; i < notUpdated.Count; i++) {
                    // The response carries only guidDocument, so the UUID is looked up in the list
                    // that was sent; with no match FirstOrDefault gives null, which is written as
                    // an empty string.
                    var lguid = lDocuments.Where(x => (String)x.guidDocument  == (String)notUpdated[i].guidDocument).Select(k => k.uuid).FirstOrDefault();
                    AdministracionArchivos.EscribirBitácora(Globales.gRutaBitacora, "\r\nGuidDocument: " + notUpdated[i].guidDocument + " - UUID: " + lguid);
                }

                AdministracionArchivos.EscribirBitácora(Globales.gRutaBitacora, "\r\n");

            }

            AdministracionArchivos.EscribirBitácora(Globales.gRutaBitacora, "\r\nFecha y hora de fin del proceso de actualización de estado Cancelado a documentos emitidos: " + DateTime.Now.ToString() + "\r\n");
        }

        /// <summary>
        /// Metodo para obtener resultado de actualizacion
        /// </summary>
        /// <param name="result">Objeto con el resultado de la actualizacion</param>
        /// <param name="isUpdate">Booleano para indicar estado de resultado</param>
        private List<dynamic> getUpdatedCanceledDocument(dynamic result, bool isUpdate) {

            // Treats the reply as a sequence and keeps the elements whose isUpdate flag equals the
            // requested value; for example, a reply with three elements where one is false yields
            // one element for false and two for true.
            return ((IEnumerable)result).Cast<dynamic>().Where(p => (bool)p.isUpdate == isUpdate).ToList();

        }

        /// <summary>
        /// Metodo para obtener lista de documentos cancelados
        /// </summary>
        private List<CancelDocEntity> getCancelDocuments() {

            List<CancelDocEntity> lCancelDocumentsList = new List<CancelDocEntity>();
            // Skips the count result set so that the reads below return the rows of the second
            // statement.
            lTablasSql.SiguienteResultado();
            CancelDocEntity lcancelEntity = null;
            // Reads rows until LeeRegistro returns "END"; an empty second result set gives an
            // empty list.
            while (lTablasSql.LeeRegistro() != "END") {
                lcancelEntity = new CancelDocEntity();
                lcancelEntity.guidDocument = lTablasSql.LeeCampo(k_CampoCIDDOCTODSL);
                lcancelEntity.uuid = lTablasSql.LeeCampo(k_CampoCUUID);
                lcancelEntity.cancelDate = lTablasSql.LeeCampo(k_CampoCFECHACANC);
                lcancelEntity.cancelStatus = lTablasSql.LeeCampo(k_CampoCAUTUSBA01);
                lCancelDocumentsList.Add(lcancelEntity);
            }

            // Closing here makes this the last call that reads from the connection.
            lTablasSql.CierraConexion();
            return lCancelDocumentsList;
        }

        /// <summary>
        /// Metodo para obtener cantidad de documentos cancelados
        /// </summary>
        private string getCountDocuments() {
            var lStrRegistro = lTablasSql.LeeRegistro();
            // A non-empty reply from LeeRegistro means no row was read, and the count is then
            // logged as an empty string.
            if (!lStrRegistro.Equals("")) {
                return "";
            }
            return lTablasSql.LeeCampo(k_NumRegistros_Query);
        }

        /// <summary>
        /// Metodo para ejecutar consulta de documentos cancelados
        /// </summary>
        private string execQuery() {
            string lStrQuery = getQueryCancel();
            lTablasSql.AbreConexion(Globales.gStrBDSQL);

            // The returned string is empty on success and is checked by processCancelDocuments.
            return lTablasSql.EjecutaQuery(lStrQuery);
        }

        /// <summary>
        /// Metodo para obtener query de la actualizacion de documentos cancelados
        /// </summary>
        private string getQueryCancel()
        {
            string lStrQuery = "";
            // Both statements use the same join and the same CESTADO = 3 filter, so the count in
            // the first result set matches the number of rows in the second.
            lStrQuery += "Select count (*) from admFoliosDigitales F inner join admSecudoc S on ";
            lStrQuery += "F.CIDDOCALDI = S.ciddocaldi where F.CESTADO = 3; ";
            lStrQuery += "Select F.CIDDOCTODSL, F.CUUID, F.CFECHACANC, CAUTUSBA01 from admFoliosDigitales F inner join admSecudoc S on ";
            lStrQuery += "F.CIDDOCALDI = S.ciddocaldi where F.CESTADO = 3; ";

            return lStrQuery;
        }
        #endregion
    }
}
