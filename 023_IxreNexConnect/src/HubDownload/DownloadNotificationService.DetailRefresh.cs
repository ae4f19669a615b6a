using System;
using IxreNex.Models;

namespace IxreNex.Connect.HubDownload;

public partial class DownloadNotificationService
{
    /// <summary>
    /// Pushes the refreshed detail of a request to the connections of its company; the client
    /// redraws it when it is the request on screen.
    /// </summary>
    private void RefreshDetailIfCurrentRequest(object? sender, CFDIDownloadedEventArgs item)
    {
        var companyGuid = item.Packages?.Count > 0 && item.Packages[0] is not null
            ? item.Packages[0].GuidCompany
            : item.Request?.GuidCompany ?? Guid.Empty;

        this.NotifyAllConnections(
            companyGuid,
            (string connId, CFDIDownloadedEventArgs payload) =>
            {
                this._hubContext.Clients.Client(connId).RefreshDetailIfCurrentRequest(payload);
            },
            item,
            nameof(this.RefreshDetailIfCurrentRequest));
    }
}
