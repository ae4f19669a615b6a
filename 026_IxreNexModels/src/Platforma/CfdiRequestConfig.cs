using System;

namespace IxreNex.Models.Platforma
{
    /// <summary>
    /// Plain settings bag with no defaults: the dates start at DateTimeOffset's minimum value and
    /// both enums at their zero member until assigned.
    /// </summary>
    public class CfdiRequestConfig
    {
        /// <summary>
        /// Date marks the start of item
        /// </summary>
        public DateTimeOffset StartDate { get; set; }
        /// <summary>
        /// Date mark the end of item
        /// </summary>
        public DateTimeOffset EndDate { get; set; }
        /// <summary>
        /// Document type (XML or PDF)
        /// </summary>
        public DocumentTypeEnum TypeRequest { get; set; }
        /// <summary>
        /// Download type status
        /// </summary>
        public CfdiDownloadManagerType DocumentStatus { get; set; }

        /// <summary>
        /// Empty constructor kept so serializers and object initializers can build the type.
        /// </summary>
        public CfdiRequestConfig()
        {

        }
    }
}
