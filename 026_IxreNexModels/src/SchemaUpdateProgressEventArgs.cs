/*
 * Event data reporting schema update progress for one company, overall progress across companies,
 * and a message.
 */
using System;

namespace IxreNex.Models
{
    public class SchemaUpdateProgressEventArgs : EventArgs
    {
        public string CompanyName { get; set; }
        public double CompanyProgress { get; set; }
        public double GlobalProgress { get; set; }
        public string Message { get; set; }
    }
}
