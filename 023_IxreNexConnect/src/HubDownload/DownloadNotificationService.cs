using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNet.SignalR;
using IxreNex.Abstractions.Connect;
using IxreNex.Abstractions.Orchestrator;
using IxreNex.Common;
using IxreNex.Connect.HubCompany;
using IxreNex.Models;
using IxreNex.Models.Storage.Data;

namespace IxreNex.Connect.HubDownload;

/// <summary>
/// Service to notify connected clients about download events using SignalR push communication.
/// </summary>
public partial class DownloadNotificationService : IDisposable
{
    private IDownloadOrchestrator? _orchestrator;
    private readonly IHubContext<IxreNex.Abstractions.Connect.IDownloadServicePush> _hubContext;

    /// <summary>
    /// Initializes a new instance of the <see cref="DownloadNotificationService"/> class.
    /// </summary>
    public DownloadNotificationService()
    {
        // The hub context comes from GlobalHost, so this instance uses the connection manager set
        // up for the SignalR host.
        this._hubContext = GlobalHost.ConnectionManager.GetHubContext<HubDownloadService, IDownloadServicePush>();
    }

    /// <summary>
    /// Initializes the service by subscribing to orchestrator events.
    /// </summary>
    /// <param name="orchestrator">The download orchestrator instance.</param>
    public void Initialize(IDownloadOrchestrator orchestrator)
    {
        // A null orchestrator throws before any handler is attached, so the service is never left
        // half subscribed.
        this._orchestrator = orchestrator ?? throw new ArgumentNullException(nameof(orchestrator));
        this._orchestrator.OnUpdateDownload += this.UpdateDownload;
        this._orchestrator.OnUpdateMasterAndDetail += this.UpdateMasterAndDetail;
        this._orchestrator.OnRefreshDetailIfCurrentRequest += this.RefreshDetailIfCurrentRequest;
        this._orchestrator.OnFielValidatorError += this.FielValidatorError;
    }

    /// <summary>
    /// Safely notifies a single client, catching and logging any exception without crashing the flow.
    /// </summary>
    /// <typeparam name="T">The type of payload to send.</typeparam>
    /// <param name="connectionId">The SignalR connection ID of the target client.</param>
    /// <param name="action">The send operation to invoke on the client.</param>
    /// <param name="payload">The data to send.</param>
    /// <param name="operationName">Name of the operation for logging purposes.</param>
    private void SafeNotifyClient<T>(string connectionId, Action<T> action, T payload, string operationName)
    {
        try
        {
            action(payload);
        }
        catch (Exception ex)
        {
            // Each log entry names the operation and the connection id, so a failure can be traced
            // to the client it hit.
            ExceptionManager.ManageException(
                ex,
                $"DownloadNotificationService - {operationName} para cliente {connectionId}: {ex.Message}",
                "");
        }
    }

    /// <summary>
    /// Sends a notification to all SignalR connections associated with a specific company,
    /// catching and logging any error per client without interrupting the remaining notifications.
    /// </summary>
    /// <typeparam name="T">The type of payload to send.</typeparam>
    /// <param name="companyGuid">The unique identifier of the company.</param>
    /// <param name="action">The send operation to invoke on each client.</param>
    /// <param name="payload">The data to send to all connections.</param>
    /// <param name="operationName">Name of the operation for logging purposes.</param>
    private void NotifyAllConnections<T>(Guid companyGuid, Action<string, T> action, T payload, string operationName)
    {
        var connections = CompanyConnectionMapper.GetConnectionsForCompany(companyGuid);
        foreach (var connectionId in connections)
        {
            var id = connectionId;
            // The lambda closes over id, the copy made for this pass, so each send reaches the
            // connection it was made for. SafeNotifyClient wraps each send, so a throw for one
            // client is logged and the loop goes on to the rest.
            this.SafeNotifyClient(id, (T c) => action(id, c), payload, operationName);
        }
    }

    /// <summary>
    /// Handles the master and detail update event and notifies all connections for the relevant company.
    /// </summary>
    /// <param name="sender">The event sender.</param>
    /// <param name="item">The event payload.</param>
    private void UpdateMasterAndDetail(object? sender, CFDIDownloadedEventArgs item)
    {
        // The company comes from the first package only, so every package in one event is treated
        // as belonging to that company. With no packages or a null first package the Guid is
        // Guid.Empty, and the clients get whatever connections the mapper has for that value.
        var companyGuid = item.Packages?.Count > 0 && item.Packages[0] is not null
            ? item.Packages[0].GuidCompany
            : Guid.Empty;

        this.NotifyAllConnections(
            companyGuid,
            (string connId, CFDIDownloadedEventArgs payload) =>
            {
                this._hubContext.Clients.Client(connId).UpdateMasterAndDetail(payload);
            },
            item,
            nameof(this.UpdateMasterAndDetail));
    }

    /// <summary>
    /// Handles the download update event and notifies all connections for the relevant company.
    /// </summary>
    /// <param name="sender">The event sender.</param>
    /// <param name="item">The event payload.</param>
    private void UpdateDownload(object? sender, CFDIDownloadedEventArgs item)
    {
        var companyGuid = item.Packages?.Count > 0 && item.Packages[0] is not null
            ? item.Packages[0].GuidCompany
            : Guid.Empty;

        this.NotifyAllConnections(
            companyGuid,
            (string connId, CFDIDownloadedEventArgs payload) =>
            {
                this._hubContext.Clients.Client(connId).UpdateDownload(payload);
            },
            item,
            nameof(this.UpdateDownload));
    }

    /// <summary>
    /// Handles the FIEL validator error event and notifies all connections for the relevant company.
    /// </summary>
    /// <param name="error">The set of FIEL download errors.</param>
    private void FielValidatorError(HashSet<FielErrorDownloadAutomatic> error)
    {
        // The loop runs once per error, so a company with several errors is sent its full set once
        // for each of them. For example, three errors for one company give three identical pushes
        // of that three-item set.
        foreach (var kvp in error)
        {
            var errorByCompany = new HashSet<FielErrorDownloadAutomatic>();
            // Only the errors for the current entry's company go out, so one company never gets
            // another company's FIEL errors.
            errorByCompany = error.Where(x => x.CompanyGuid == kvp.CompanyGuid).ToHashSet();

            this.NotifyAllConnections(
                kvp.CompanyGuid,
                (string connId, HashSet<FielErrorDownloadAutomatic> payload) =>
                {
                    // The lambda sends errorByCompany from its enclosing scope and ignores
                    // payload; both hold the same set here.
                    this._hubContext.Clients.Client(connId).OnFielValidatorErrorAsync(errorByCompany);
                },
                errorByCompany,
                "OnFielValidatorErrorAsync");
        }
    }

    /// <summary>
    /// Unsubscribes from orchestrator events when the service is disposed.
    /// </summary>
    public void Dispose()
    {
        // If Initialize never ran there is nothing to detach, so Dispose does nothing.
        if (this._orchestrator == null)
        {
            return;
        }

        // Every handler attached in Initialize is removed here, so the orchestrator no longer
        // keeps this instance alive or calls it after disposal. A handler added to Initialize
        // needs a matching removal here.
        this._orchestrator.OnRefreshDetailIfCurrentRequest -= this.RefreshDetailIfCurrentRequest;
        this._orchestrator.OnUpdateMasterAndDetail -= this.UpdateMasterAndDetail;
        this._orchestrator.OnUpdateDownload -= this.UpdateDownload;
        this._orchestrator.OnFielValidatorError -= this.FielValidatorError;
    }
}
