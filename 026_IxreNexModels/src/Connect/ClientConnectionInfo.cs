/*
 * Holds a connecting client's access value, optional company and DSLID Guids, and Rfc text, which
 * starts empty rather than null.
 */
using System;

namespace IxreNex.Models.Connect
{
    public class ClientConnectionInfo
    {
        public eAcceso Acceso { get; set; }
        public Guid? GuidCompany { get; set; }
        public Guid? DSLID { get; set; }
        public string Rfc { get; set; } = "";
    }
}
