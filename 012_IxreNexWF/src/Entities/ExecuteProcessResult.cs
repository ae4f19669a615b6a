/*
 * Plain data holders: ExecuteProcessResult carries flags, a count-like number and a process id
 * that describe the outcome of a process action, and TableRowData holds one table row as text
 * cells plus a cancel flag.
 */
using System;

namespace IxreNex.WF.Entities
{
    public class ExecuteProcessResult
    {
        public bool reloadPage { get; set; }

        public int typeDocuments { get; set; }

        public bool RefreshRequestPanel { get; set; }

        public bool ForceDisplayRequestPanel { get; set; }

        public bool subscribeRequestObserver { get; set; }
        public bool subscribeCompanyObserver { get; set; }

        public String processId { get; set; }
        /// <summary>
        /// Only three flags are set, and each to false, which is already the bool default;
        /// reloadPage and RefreshRequestPanel also start false, typeDocuments 0 and processId null.
        /// </summary>
        public ExecuteProcessResult() {
            ForceDisplayRequestPanel = false;
            subscribeRequestObserver = false;
            subscribeCompanyObserver = false;
        }
    }

    public class TableRowData
    {
        public String ID { get; set; }
        public String Fecha { get; set; }
        public String Tipo_de_Descarga { get; set; }
        public String Rangos_de_fecha { get; set; }
        public String Activa { get; set; }
        public String Progreso { get; set; }
        public bool Cancel { get; set; }

        /// <summary>
        /// Copies each argument into its property as given, with no checks, so null or empty
        /// strings are stored unchanged.
        /// </summary>
        public TableRowData(string iD, string fecha, string tipo_de_Descarga, string rangos_de_fecha, string activa, string progreso, bool cancel)
        {
            ID = iD;
            Fecha = fecha;
            Tipo_de_Descarga = tipo_de_Descarga;
            Rangos_de_fecha = rangos_de_fecha;
            Activa = activa;
            Progreso = progreso;
            Cancel = cancel;
        }

        /// <summary>
        /// Leaves every string null and Cancel false, so the row can be filled later through the
        /// setters.
        /// </summary>
        public TableRowData()
        {
        }
    }
}
