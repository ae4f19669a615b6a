/*
 * Describes one download request for an Rfc over a FechaInicial to FechaFinal range as a
 * serializable row. It keeps separate totals and progress values for received and issued documents
 * next to an overall Progress, plus error details, folder, priority and a link to its company.
 */
using System;

namespace IxreNex.Models.Storage.Descargasm
{
    [Serializable]
    public class DownloadRequest
    {
        public int Id { get; set; }
        public string Rfc { get; set; }
        public Guid DownloadGUID { get; set; }
        public DateTime FechaSolicitud { get; set; }
        public DateTime FechaInicial { get; set; }
        public DateTime FechaFinal { get; set; }
        public string EstatusDescarga { get; set; }
        public IxreNex.ModelsM.EDownloadProgress Progress { get; set; }
        public string FielId { get; set; }
        public string Error { get; set; }
        public DateTime? FechaError { get; set; }
        /// <summary>
        /// A bool?, so besides true and false it can stay unset.
        /// </summary>
        public bool? SoloElementosCancelados { get; set; }
        public bool IncluyeRecibidos { get; set; }
        public int TotalRecibidos { get; set; }
        public IxreNex.ModelsM.EDownloadProgress ProgressRecibidos { get; set; }
        public bool IncluyeEmitidos { get; set; }
        public int TotalEmitidos { get; set; }
        public IxreNex.ModelsM.EDownloadProgress ProgressEmitidos { get; set; }
        public string Directorio { get; set; }
        public int TotalDocumentos { get; set; }
        public string guidCompany { get; set; }

        /// <summary>
        /// Este campo establece la vinculación con el Datastorage Log
        /// </summary>
        public Guid? DSLID { get; set; }
        public int Prioridad { get; set; }

        public string Estatus { get; set; }
        /// <summary>
        /// Non-nullable here, unlike the package's nullable field, so "no retry time" reads as
        /// DateTime.MinValue rather than null.
        /// </summary>
        public DateTime ReintenarDespuesde { get; set; }


    }
}
