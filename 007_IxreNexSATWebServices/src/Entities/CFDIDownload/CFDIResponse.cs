/*
 * Describes one CFDI record: sender and receiver RFCs and names, issue, stamping and cancellation
 * dates, amount, status, download state and location, plus record bookkeeping fields.
 */
using System;

namespace IxreNex.SATWebServices.Entities.CFDIDownload
{
    public class CFDIResponse
    {
        public string RfcSender { get; set; }
        public string RfcReceiver { get; set; }
        public string NameSender { get; set; }
        public string NameReceiver { get; set; }
        public DateTime IssueDate { get; set; }
        public DateTime StampingDate { get; set; }
        /// <summary>
        /// DateTime is a value type, so an unset date reads as DateTime.MinValue rather than null.
        /// </summary>
        public DateTime CancellationDate { get; set; }
        public string RfcPAC { get; set; }
        public int Amount { get; set; }
        public string EffectProof { get; set; }
        public string Status { get; set; }
        public bool Downloaded { get; set; }
        public string UrlLocation { get; set; }
        public string Id { get; set; }
        public bool Active { get; set; }
        public DateTime DeleteDate { get; set; }
        public DateTime Timestamp { get; set; }
    }
}
