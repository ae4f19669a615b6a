/*
 * Contract for the service that persists a downloaded CFDI document's state and republishes the
 * progress as an OnCFDIDownloaded event.
 */
using System.Threading.Tasks;
using System;
using System.Xml;
using IxreNex.Common;
using IxreNex.Common.Xml;
using IxreNex.Models;
using IxreNex.Storage;
using IxreNex.XmlDownload.Models.CfdiReceipts;
using IxreNex.Models.Storage.Descargas;
using IxreNex.Models.ModelCFDI.Nomina;
using IxreNex.XmlDownload.Utilities;
using static IxreNex.Common.Xml.CFDIDownloaderUtilities;
using IxreNex.Common.Services.HttpClientCustom;
using static DoublePointAdapter.DoublePointAdapterService;
using System.Reflection.Emit;
using IxreNex.Models.Storage.Notificaciones;

namespace IxreNex.XmlDownload.Application.Services.CFDI
{
    public interface ICfdiDownloadedService
    {
        event EventHandler<CFDIDownloadedEventArgs>? OnCFDIDownloaded;
        /// <summary>
        /// Shaped like an event handler with sender and args, so it can be subscribed directly to
        /// the queue's progress event.
        /// </summary>
        Task ProcessCFDIDownloadedAsync(object sender, XmlQueueProgressEventArgs args);
    }
}
