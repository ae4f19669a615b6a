using System.Collections.Generic;
using IxreNex.Models;
using IxreNex.Models.Storage.Data;

namespace IxreNex.Abstractions.Orchestrator
{
    /// <summary>
    /// All three progress delegates share one signature so a single handler can serve any of them.
    /// </summary>
    public delegate void ErrorHandler(object sender, XmlProgressEventArgs args);
    public delegate void ProcessStartedHandler(object sender, XmlProgressEventArgs args);
    public delegate void MetadataExtractedHandler(object sender, XmlProgressEventArgs args);
    /// <summary>
    /// A CFDI of a package was downloaded (or its queue position changed): request, package and document.
    /// </summary>
    public delegate void CFDIDownloadedHandler(object sender, XmlQueueProgressEventArgs args);
    /// <summary>
    /// Receives the whole set of FIEL errors at once; the set holds no duplicates.
    /// </summary>
    public delegate void FielValidatorErrorEventHandler(HashSet<FielErrorDownloadAutomatic> error);
}
