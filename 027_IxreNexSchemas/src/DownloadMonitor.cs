using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace IxreNex.Schemas
{
    /// <summary>
    /// Progress item pushed to observers; the state and the three payload references can be set
    /// independently, so any of them may be null.
    /// </summary>
    public class ObservableDownloadItem
    {
        /// <summary>
        /// Estado de progreso de la descarga
        /// </summary>
        public DownloadOrchestrator.EDownloadProgress EProgress { get; set; }

        /// <summary>
        /// Información desde WS que entrega un detalle de las solicitudes de descarga
        /// </summary>
        public DownloadOrchestrator.DownloadReqDocument DownloadReqDocument { get; set; }

        public DownloadOrchestrator.DownloadReqPackage DownloadReqPackage { get; set; }

        public DownloadOrchestrator.DownloadRequest DownloadRequest { get; set; }
    }

    /// <summary>
    /// Permite desuscribirse del observador
    /// </summary>
    internal sealed class Unsubscriber<DownloadReqDocument> : IDisposable
    {
        private readonly ISet<IObserver<DownloadReqDocument>> _observers;

        private readonly IObserver<DownloadReqDocument> _observer;

        /// <summary>
        /// The set is held by reference, not copied, so disposing removes the observer from the
        /// same set the publisher notifies.
        /// </summary>
        internal Unsubscriber(ISet<IObserver<DownloadReqDocument>> observers, IObserver<DownloadReqDocument> observer)
        {
            _observers = observers;
            _observer = observer;
        }

        /// <summary>
        /// Removing an observer that is already gone is a no-op on an ISet, so calling Dispose more
        /// than once is harmless.
        /// </summary>
        public void Dispose()
        {
            _observers.Remove(_observer);
        }
    }
}
