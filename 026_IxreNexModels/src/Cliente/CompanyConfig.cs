/*
 * Holds a company's id, RFC and folder path; the path setter ignores null, empty or whitespace
 * values, so the default folder survives them, and CompanyGuid parses CompanyId on each read.
 */
using System;

namespace IxreNex.Models.Cliente
{
    public class CompanyConfig
    {
        private string _companyPath;

        public string CompanyId { get; set; }

        public string Rfc { get; set; }

        public string CompanyPath
        {
            get => _companyPath;
            set
            {
                if (!string.IsNullOrWhiteSpace(value))
                {
                    _companyPath = value;
                }
            }
        }

        public Guid CompanyGuid
        {
            get
            {
                // A null or malformed CompanyId yields the default Guid instead of an exception.
                Guid.TryParse(CompanyId, out Guid guid);
                return guid;
            }
        }

        public CompanyConfig()
        {
            _companyPath = @"C:\DescargasSyvaTec";
        }
    }
}
