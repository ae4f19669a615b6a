/*
 * Pushes each download update to every subscribed observer; the set ignores a second subscription
 * of the same observer.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using IxreNex.Schemas.DownloadOrchestrator;

namespace IxreNex.Schemas
{
	public sealed class OrchestratorHandler : IObservable<ObservableDownloadItem>
	{
		private readonly HashSet<IObserver<ObservableDownloadItem>> _observers;

		public IDisposable Subscribe(IObserver<ObservableDownloadItem> observer)
		{
			_observers.Add(observer);
			IDisposable unsubscriber = new Unsubscriber<ObservableDownloadItem>(_observers, observer);
			return unsubscriber;
		}

		public void UpdateInfo(ObservableDownloadItem observable)
		{
			try
			{
				// Iterates a copy so an observer may unsubscribe during OnNext. An exception from
				// one observer stops delivery to the rest and is discarded.
				foreach (var observer in _observers.ToList())
				{
					observer.OnNext(observable);
				}
			}
			catch (Exception) { }
		}
		public OrchestratorHandler()
		{
			_observers = new HashSet<IObserver<ObservableDownloadItem>>();
		}
	}
}
