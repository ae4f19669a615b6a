/*
 * Serializable status snapshot for one download, keyed by Id and DownloadGuid, with a status text,
 * document counts and per-kind progress strings.
 */
using System;

namespace IxreNex.Models.Connect
{
    /// <summary>
    /// for validating request status
    /// </summary>
    [Serializable()]
    public class RequestStatusSummary
    {
        public int Id { get; set; }
        public Guid DownloadGuid { get; set; }
        public string EstatusDescarga { get; set; }
        public int TotalDocumentos { get; set; }
        public int TotalRecibidos { get; set; }
        public int TotalEmitidos { get; set; }
        /// <summary>
        /// Progress is free text here, with no enforced format or range.
        /// </summary>
        public string ProgressEmitidos { get; set; }
        public string ProgressRecibidos { get; set; }

    }
}
