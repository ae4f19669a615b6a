/*
 * Holds the data of one download request as a plain record: its RFC, type, date range, document
 * count and status, with an optional digitization summary in DigitizationResult. No member has
 * logic.
 */
using System;

namespace IxreNex.XmlDownload.PlatformCFDI.Models
{
    public class DownloadRequestResult
    {
        public Guid ID { get; set; }

        public string RFC { get; set; }

        /// <summary>
        /// Kept as text, unlike the enum Type on DownloadRequest.
        /// </summary>
        public string RequestType { get; set; }

        public DateTime CreateDate { get; set; }

        /// <summary>
        /// Uses DateTime, while DownloadRequest carries its dates as DateTimeOffset.
        /// </summary>
        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }

        public int NumberDocuments { get; set; }

        public int StatusId { get; set; }

        public string Status { get; set; }

        public string ErrorMessage { get; set; }

        public virtual Guid? IdentityID { get; set; }

        public virtual Guid? ResourceID { get; set; }

        public virtual Guid? ServiceID { get; set; }

        public virtual Guid? InstanceID { get; set; }

        public virtual DigitizationResult Digitization { get; set; }
    }

    public class DigitizationResult
    {
        public virtual DateTime CreateDate { get; set; }

        /// <summary>
        /// Nullable, so it stays null unless a ready date is set.
        /// </summary>
        public virtual DateTime? ReadyDate { get; set; }

        public virtual string Status { get; set; }

        public virtual string StatusDetail { get; set; }

        public virtual int ConvertedDocuments { get; set; }

        public virtual int DocumentsWithError { get; set; }
    }
}
