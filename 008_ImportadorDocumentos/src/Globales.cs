using System;
using System.Collections.Generic;
using Importador_Documentos;
using DSLCommon;
using SaciEntities.Sessions;

namespace Importador_Documentos
{
    /// <summary>
    /// Process-wide state shared by the forms, workers and import classes. Values are set by
    /// Program.Main from the command line and by the processes, and read later without locking, so
    /// writers and readers must not run at once.
    /// </summary>
    abstract class Globales
    {
        internal static string gStrBDSQL;                   //Obtiene la ruta de la base de datos SQL
        internal static string gStrRutaEmpresaCodebase;     //Obtiene la ruta del ejecutable
        internal static string gGUIDDSL;                    //Obtiene el identificador único del usuario
        internal static System.Int32 gIdSistemaActual;      //Obtiene el identificador de SACI de la aplicación
        /// <summary>
        /// Filled by ProcesoActualizacionTablas with one compressed entry per matched record. It
        /// must already be created before that constructor runs, because entries are added without
        /// a null check.
        /// </summary>
        internal static List<DSLCommon.UploadDocument> gListaDocumentos;    //Obtiene la lista de xml que se van a cargar
        internal static string gRutaBitacora;              //Se obtiene la ruta de la bitácora de errores
        internal static string gError;                      //Se almacena el error generado
        internal static Session gSesion;                     //Se obtiene el objeto que almacena el nombre de la session
        internal static System.Int32 gNumDocumNoCargados;   //Se obtiene el número de documentos no cargados
        /// <summary>
        /// Number of emitted records already handled. ProcesoActualizacionTablas skips this many
        /// rows of the result so a run can resume where it stopped.
        /// </summary>
        internal static System.Int32 gRegistroActualEmitidos; //Se obtiene el registro actual de emitidos
        internal static System.Int32 gTotalRegistrosEmitidos; //Se obtienen el número de registros por cargar de emitidos
        internal static System.Int32 gRegistroActualRecibidos; //Se obtiene el registro actual de recibidos
        internal static System.Int32 gTotalRegistrosRecibidos; //Se obtienen el número de registros por cargar de recibidos
        internal static string gRutaArchivoRegistros;       //Se obtiene la ruta del archivo archivoRegistros.txt
        /// <summary>
        /// 0 matches documents by document id. 1 matches them by series, folio and date, and it
        /// also skips the not-found report.
        /// </summary>
        internal static System.Int32 gTipoConversion;       //Se obtiene el typo de conversión
        internal static DateTime gDateProcces;              //Se obtiene la fecha en la que se hizo el último proceso.
        internal static mBoxResults gBoxResult;             //Obtiene el resultado que se eligió en el mBox
        internal static FormBarraAvance forBarraAvance;     //Obtiene el Form de la barra de avance en todos los procesos.

        /// <summary>
        /// Método que genera un número entero aleatorio
        /// </summary>
        /// <param name="aInicio"></param>
        /// <param name="aFin"></param>
        /// <returns></returns>
        static internal System.Int32 GeneraId(System.Int32 aInicio, System.Int32 aFin)
        {
            // A new Random seeded from the clock on each call. Two calls within the same tick can
            // return the same number.
            System.Random id = new System.Random(); //Se instancia un nuevo número aleatorio

            // The lower bound is inclusive and the upper bound exclusive, so GeneraId(1, 10)
            // returns 1..9. aFin must not be less than aInicio or Next throws.
            return id.Next(aInicio, aFin);  //Se regresa el número aleatorio
        } //Fin GeneraId
    } //Fin Class
} //Fin namespace
