/*
 * Base observer that subscribes itself to an OrchestratorHandler and leaves OnNext to subclasses.
 */
using System;
using System.Collections.Concurrent;
using System.Runtime.ExceptionServices;

namespace IxreNex.Schemas
{
    public abstract class OrchestratorObserver : IObserver<ObservableDownloadItem>
    {
		public delegate void ObserverEventHandler(object sender, ObservableDownloadItem args);

		private IDisposable _cancellation;

		public abstract void OnNext(ObservableDownloadItem info);

		public OrchestratorObserver() { }
		
		public virtual void Subscribe(OrchestratorHandler provider)
		{
			// Only the latest subscription's token is kept, so Unsubscribe releases just that one;
			// before any Subscribe it does nothing.
			_cancellation = provider.Subscribe(this);
		}

		public virtual void Unsubscribe()
		{
			_cancellation?.Dispose();
		}
		
		public virtual void OnCompleted() { }

		public virtual void OnError(Exception e) { }
	}
}
