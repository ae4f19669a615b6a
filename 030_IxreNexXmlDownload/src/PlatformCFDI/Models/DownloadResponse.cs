/*
 * Maps a JSON download response's "operationID" string onto a Guid when Newtonsoft.Json
 * deserializes it.
 */
using Newtonsoft.Json;

namespace IxreNex.XmlDownload.PlatformCFDI.Models
{
    public class DownloadResponse
    {
        /// <summary> Operation ID </summary>
        [JsonProperty("operationID")]
        public System.Guid OperationID { get; set; }
    }
}
