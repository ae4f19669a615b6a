/*
 * Holds the outcome of a metadata processing step: the documents gathered, plus flags for
 * completion and error.
 */
using System.Collections.Generic;

namespace IxreNex.Models.Download
{
    public class ProcessMetadataResponse
    {
        public List<Storage.Descargas.DownloadReqDocument> Documents { get; set; }
        public bool IsComplete { get; set; }
        public bool HasError { get; set; }
        public string ErrorMessage { get; set; }

        public ProcessMetadataResponse()
        {
            // Starts with an empty list, so documents can be added without a null check.
            Documents = new();
        }
    }
}
