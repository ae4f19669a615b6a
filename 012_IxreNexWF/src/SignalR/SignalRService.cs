/*
 * Broadcasts application events to every client of syvaTecHub from outside the hub, through one
 * lazily created instance that holds the hub context. Most methods call a client method named
 * after the event and pass a message string. The two Tabletop methods wrap their data and go
 * through SendNotification, which invokes the client method by name. Clients.All is dynamic, so
 * method names are not checked at compile time.
 */
using Microsoft.AspNet.SignalR;
using System.Collections.Generic;
using IxreNex.WF.Entities;

namespace IxreNex.WF.SignalR
{
    public class SignalRService
    {
        private readonly IHubContext _hubContext;

        // Singleton
        private static SignalRService _instance;
        private static readonly object _lock = new object();

        private SignalRService()
        {
            // The hub context is resolved once and reused for every broadcast.
            _hubContext = GlobalHost.ConnectionManager.GetHubContext<syvaTecHub>();
        }

        public static SignalRService Instance
        {
            get
            {
                // The outer test skips locking after creation; the inner test stops two threads
                // that both saw null from each building an instance.
                if (_instance == null)
                {
                    lock (_lock)
                    {
                        if (_instance == null)
                        {
                            _instance = new SignalRService();
                        }
                    }
                }
                return _instance;
            }
        }

        private void SendNotification(object data, string methodName)
        {

            this._hubContext.Clients.All.Invoke(methodName, data);

        }

        public void SendProcessStarted(string message)
        {
            _hubContext.Clients.All.receiveProcessStarted(message);
        }

        public void SendMetadataExtracted(string message)
        {
            _hubContext.Clients.All.receiveMetadataExtracted(message);
        }

        public void updateRowInTabletop(TableRowData tableRowData)
        {
            // Clients receive an object with a tableRowData property, not the row itself.
            var updateData = new { tableRowData = tableRowData };
            SendNotification(updateData, "updateRowInTabletop");
        }

        public void updateEstatusInTabletop(string id, string estatus)
        {
            // Serializes as an object with Id and Estatus keys, for example
            // {"Id":"7","Estatus":"OK"}.
            var updateData = new Dictionary<string, string> { { "Id", id }, { "Estatus", estatus } };
            SendNotification(updateData, "updateEstatusInTabletop");
        }


        public void SendAddUploaded(string message)
        {
            _hubContext.Clients.All.receiveAddUploaded(message);
        }

        public void SendConnectionStatus(string message)
        {
            _hubContext.Clients.All.receiveConnectionStatus(message);
        }

        public void SendDownloadStatus(string message)
        {
            _hubContext.Clients.All.receiveDownloadStatus(message);
        }
    }
}
