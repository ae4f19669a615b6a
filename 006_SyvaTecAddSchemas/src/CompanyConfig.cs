/*
 * Holds a company's Id, Rfc and working folder; the folder has a fixed default, and CompanyGuid
 * reparses CompanyId on every read.
 */
using System;

namespace SyvaTec.Add.Schemas
{
    public class CompanyConfig
    {

        private string _companyPath;

        public CompanyConfig()
        {
            this._companyPath = @"C:\DescargasSyvaTec";
        }

        #region 

        public string CompanyId { get; set; }

        public string Rfc { get; set; }

        public string CompanyPath
        {
            get
            {
                return this._companyPath;
            }

            set
            {
                // Blank values are ignored, so the constructor's default survives them.
                if (!string.IsNullOrWhiteSpace(value))
                {
                    this._companyPath = value;
                }
                    
            }
        }

        public Guid CompanyGuid
        {
            get
            {
                Guid companyGuid;
                // A null or malformed CompanyId yields Guid.Empty instead of throwing.
                Guid.TryParse(this.CompanyId, out companyGuid);

                return companyGuid;
            }
        }
    }
}
#endregion
