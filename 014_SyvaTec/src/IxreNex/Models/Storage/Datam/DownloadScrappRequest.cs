/*
 * Tracks, per Rfc, a date, the time of the last request and a running request total.
 */
using System;

namespace IxreNex.Models.Storage.Datam
{
    public class DownloadScrappRequest
    {
        public int Id { get; set; }
        public DateTime Fecha { get; set; }
        public DateTime UltimaSolicitud { get; set; }
        public int TotalSolicitudes { get; set; }
        public string Rfc { get; set; }
    }
}
