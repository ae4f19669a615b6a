/*
 * Groups one company's certificate file, key file, password and optional expiry as a plain mutable
 * record. Each property only reads and writes its backing field, so any value is accepted and
 * nothing here opens or checks the files.
 */
using System;

namespace IxreNex.DataStorage.Domain.Entites
{
    public class FielEntity
    {
        private Guid _CompanyGuid;

        public Guid CompanyGuid
        {
            get { return this._CompanyGuid; }
            set { this._CompanyGuid = value; }
        }

        private string _RFC;

        public string RFC
        {
            get { return this._RFC; }
            set { this._RFC = value; }
        }

        private string _CertificateName;

        public string CertificateName
        {
            get { return this._CertificateName; }
            set { this._CertificateName = value; }
        }

        /// <summary>
        /// Name and full path are stored separately; nothing keeps the path consistent with the
        /// name.
        /// </summary>
        private string _CertificateFullPath;

        public string CertificateFullPath
        {
            get { return this._CertificateFullPath; }
            set { this._CertificateFullPath = value; }
        }

        private string _KeyName;

        public string KeyName
        {
            get { return this._KeyName; }
            set { this._KeyName = value; }
        }

        /// <summary>
        /// Same as the certificate pair: KeyName and KeyFullPath are independent strings.
        /// </summary>
        private string _KeyFullPath;

        public string KeyFullPath
        {
            get { return this._KeyFullPath; }
            set { this._KeyFullPath = value; }
        }

        /// <summary>
        /// An ordinary string with no checks; null and empty are both accepted.
        /// </summary>
        private string _Password;

        public string Password
        {
            get { return this._Password; }
            set { this._Password = value; }
        }

        /// <summary>
        /// Nullable, so an entity without a known expiry keeps null rather than DateTime.MinValue.
        /// </summary>
        private DateTime? _FechaVencimiento;

        public DateTime? FechaVencimiento
        {
            get { return this._FechaVencimiento; }
            set { this._FechaVencimiento = value; }
        }

        /// <summary>
        /// Defaults to false; nothing in the class sets it.
        /// </summary>
        private bool _AskedToConvert;

        public bool AskedToConvert
        {
            get { return this._AskedToConvert; }
            set { this._AskedToConvert = value; }
        }

    }
}
