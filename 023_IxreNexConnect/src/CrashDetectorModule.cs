/*
 * Logs each SignalR connection lifecycle event and each incoming hub call through
 * SignalRDiagLogger, and reports hub method exceptions both to that logger and to the Windows
 * Application event log. Every override writes one line and then returns or calls the base
 * implementation, so pipeline decisions stay with the base class. Only OnBeforeConnect calls
 * SignalRDiagLogger.Initialize before writing.
 */
using Microsoft.AspNet.SignalR;
using Microsoft.AspNet.SignalR.Hubs;
using Microsoft.Owin;
using Microsoft.Owin.Cors;
using Owin;
using System.Collections.Concurrent;
using IxreNex.Connect.Services;
using IxreNex.ADD.Client;
using Newtonsoft.Json;

namespace IxreNex.Connect
{
    /// <summary>
    /// Módulo de detección de crashes de SignalR.
    /// Se ejecuta en el ciclo de vida de las conexiones para loguear cualquier
    /// excepción o desconexión anormal.
    /// </summary>
    internal class CrashDetectorModule : HubPipelineModule
    {
        /// <summary>
        /// Initializes the logger before this hook's write, and returns the base result so the base
        /// class still decides whether the connection proceeds.
        /// </summary>
        protected override bool OnBeforeConnect(IHub hub)
        {
            SignalRDiagLogger.Initialize();
            SignalRDiagLogger.Write("CONNECT", $"OnBeforeConnect: {hub.GetType().Name} ConnectionId={hub.Context?.ConnectionId}");
            return base.OnBeforeConnect(hub);
        }

        protected override void OnAfterConnect(IHub hub)
        {
            SignalRDiagLogger.Write("CONNECT", $"OnAfterConnect: {hub.GetType().Name} ConnectionId={hub.Context?.ConnectionId}");
            base.OnAfterConnect(hub);
        }

        protected override bool OnBeforeReconnect(IHub hub)
        {
            SignalRDiagLogger.Write("CONNECT", $"OnBeforeReconnect: {hub.GetType().Name} ConnectionId={hub.Context?.ConnectionId}");
            return base.OnBeforeReconnect(hub);
        }

        protected override void OnAfterReconnect(IHub hub)
        {
            SignalRDiagLogger.Write("CONNECT", $"OnAfterReconnect: {hub.GetType().Name} ConnectionId={hub.Context?.ConnectionId}");
            base.OnAfterReconnect(hub);
        }

        /// <summary>
        /// stopCalled is true when the client stopped the connection itself and false when it timed
        /// out; the hook writes no ConnectionId.
        /// </summary>
        protected override bool OnBeforeDisconnect(IHub hub, bool stopCalled)
        {
            SignalRDiagLogger.Write("CONNECT", $"OnBeforeDisconnect: {hub.GetType().Name} stopCalled={stopCalled}");
            return base.OnBeforeDisconnect(hub, stopCalled);
        }

        protected override bool OnBeforeIncoming(IHubIncomingInvokerContext context)
        {
            // MethodDescriptor or its Hub can be null, so "?" stands in and the line is still
            // written.
            var hubName = context.MethodDescriptor?.Hub?.Name ?? "?";
            var method = context.MethodDescriptor?.Name ?? "?";
            SignalRDiagLogger.Write("INVOKE", $"OnBeforeIncoming: {hubName}.{method}");
            return base.OnBeforeIncoming(context);
        }

        protected override void OnIncomingError(ExceptionContext exceptionContext, IHubIncomingInvokerContext invokerContext)
        {
            var ex = exceptionContext.Error;
            // Uses "Unknown" instead of "?"; since ex may also be null, its type and message parts
            // can come out empty.
            var hubName = invokerContext.MethodDescriptor?.Hub?.Name ?? "Unknown";
            var method = invokerContext.MethodDescriptor?.Name ?? "Unknown";

            SignalRDiagLogger.Write("HUB-ERROR", $"{hubName}.{method}: {ex?.GetType().Name}: {ex?.Message}", ex);

            // Tambien loguear al Event Log de Windows
            try
            {
                // The empty catch swallows any event log failure, such as registering the source,
                // so the base error handling below still runs.
                string eventSource = "SyvaTecService";
                if (!System.Diagnostics.EventLog.SourceExists(eventSource))
                {
                    System.Diagnostics.EventLog.CreateEventSource(eventSource, "Application");
                }

                string msg = $"Error en Hub SignalR: {hubName}.{method}\n" +
                             $"Excepción: {ex?.GetType().FullName}\n" +
                             $"Mensaje: {ex?.Message}\n" +
                             $"Inner: {ex?.InnerException?.Message}\n" +
                             $"StackTrace:\n{ex?.StackTrace}";
                // Writes one Error entry under this source, with event ID 10100.
                System.Diagnostics.EventLog.WriteEntry(eventSource, msg, System.Diagnostics.EventLogEntryType.Error, 10100);
            }
            catch { }

            // Runs after both log writes, so SignalR continues its default error handling for the
            // call.
            base.OnIncomingError(exceptionContext, invokerContext);
        }
    }
}
