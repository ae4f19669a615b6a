/*
 * A plain mutable data holder for the settings of one download request. It carries credential-like
 * strings (token, certificate path, key path, password), a Rfc, a date range, three item filters,
 * an output directory, two identifiers and a Prioridad number. Each public property just reads or
 * writes a private backing field, with no validation, so any value is accepted, including null,
 * empty text or a FromDate later than ToDate. The parameterless constructor sets the defaults a
 * caller gets when it only fills some properties.
 */
using System;
using System.Diagnostics;

namespace IxreNex.XmlDownload.PlatformCFDI.Models
{
    public class CfdiDownloadParameter
    {
        /// <summary>
        /// Every backing field is marked DebuggerBrowsable Never, so debugger variable windows list
        /// each value once, through its property, rather than twice.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string token;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string pathCert;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string pathKey;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string password;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string rfc;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime fromDate;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime toDate;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool onlyCancelledItems;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool includeEmmited;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool includeReceived;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string directory;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string fielId;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string companyGuid;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int prioridad;

        /// <summary>
        /// Like every property in this class, Token is a pass-through with no trimming or checks,
        /// so callers must validate values before using them.
        /// </summary>
        public string Token
        {
          get
          {
            return this.token;
          }
          set
          {
            this.token = value;
          }
        }

        public string PathCert
        {
          get
          {
            return this.pathCert;
          }
          set
          {
            this.pathCert = value;
          }
        }

        public string PathKey
        {
          get
          {
            return this.pathKey;
          }
          set
          {
            this.pathKey = value;
          }
        }

        public string Password
        {
          get
          {
            return this.password;
          }
          set
          {
            this.password = value;
          }
        }

        public string Rfc
        {
          get
          {
            return this.rfc;
          }
          set
          {
            this.rfc = value;
          }
        }

        /// <summary>
        /// FromDate and ToDate are stored exactly as given, and nothing here enforces FromDate
        /// &lt;= ToDate.
        /// </summary>
        public DateTime FromDate
        {
          get
          {
            return this.fromDate;
          }
          set
          {
            this.fromDate = value;
          }
        }

        public DateTime ToDate
        {
          get
          {
            return this.toDate;
          }
          set
          {
            this.toDate = value;
          }
        }

        public bool OnlyCancelledItems
        {
          get
          {
            return this.onlyCancelledItems;
          }
          set
          {
            this.onlyCancelledItems = value;
          }
        }

        public bool IncludeEmmited
        {
          get
          {
            return this.includeEmmited;
          }
          set
          {
            this.includeEmmited = value;
          }
        }

        public bool IncludeReceived
        {
          get
          {
            return this.includeReceived;
          }
          set
          {
            this.includeReceived = value;
          }
        }

        public string Directory
        {
          get
          {
            return this.directory;
          }
          set
          {
            this.directory = value;
          }
        }

        public string FielId
        {
          get
          {
            return this.fielId;
          }
          set
          {
            this.fielId = value;
          }
        }

        /// <summary>
        /// The public name is guidCompany while the field is companyGuid, so any code that binds by
        /// property name must use guidCompany.
        /// </summary>
        public string guidCompany
        {
          get
          {
            return this.companyGuid;
          }
          set
          {
            this.companyGuid = value;
          }
        }

        public int Prioridad
        {
          get
          {
            return this.prioridad;
          }
          set
          {
            this.prioridad = value;
          }
        }

        /// <summary>
        /// String settings default to empty rather than null, so they can be read without null
        /// checks. FielId, guidCompany and Prioridad are not set here, so they stay null, null and
        /// 0 until assigned.
        /// </summary>
        public CfdiDownloadParameter()
        {
          this.token = string.Empty;
          this.pathCert = string.Empty;
          this.pathKey = string.Empty;
          this.password = string.Empty;
          this.rfc = string.Empty;
          // DateTime.Today has no time part, so by default both ends of the range are midnight of
          // the day the object is created, a one-day range.
          this.fromDate = DateTime.Today;
          this.toDate = DateTime.Today;
          this.onlyCancelledItems = false;
          // By default both emitted and received items are included and cancelled-only filtering
          // is off, so an untouched object asks for everything in the date range.
          this.includeEmmited = true;
          this.includeReceived = true;
          this.directory = string.Empty;
        }
    }
}
