namespace IxreNex.Models.Download
{
    /// <summary>
    /// Carries one metadata job to a worker: the download, the package being filled and which side
    /// (emitted or received) to fetch.
    /// </summary>
    public class MetadataWorkerParameter
    {
        /// <summary>
        /// Download and Package are not initialized, so the worker must receive both already
        /// assigned.
        /// </summary>
        public Storage.Descargas.DownloadRequest Download { get; set; }
        public Storage.Descargas.DownloadReqPackage Package { get; set; }
        /// <summary>
        /// Define el tipo de descarga de metadata.
        /// </summary>
        public Platforma.DownloadTypeEnum DownloadType { get; set; }

        public MetadataWorkerParameter()
        {

        }
    }
}
