/*
 * Contract for handling an extracted-metadata progress event and re-raising it as
 * OnMetadataDownloaded, with an extra Creada flag.
 */
using System;
using System.Threading.Tasks;
using IxreNex.Models;
using IxreNex.XmlDownload.Utilities;

namespace IxreNex.XmlDownload.Application.Services.Metadata
{
    public interface IMetadataExtractedService
    {
        event EventHandler<CFDIDownloadedEventArgs>? OnMetadataDownloaded;
        Task ProcessMetadataExtractedAsync(object sender, XmlMetadataProgressEventArgs args, bool Creada);
    }
}
