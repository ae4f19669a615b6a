/*
 * Wires a SignalR client hub proxy so that five server-invoked hub method names each forward their
 * deserialized payload to the same-named method of an IDownloadServicePush implementation. It is
 * an extension method: callers pass the proxy and the receiver, and every later server call is
 * relayed to that receiver. Calls arriving before registration reach none of these handlers.
 */
using System.Collections.Generic;




using Microsoft.AspNet.SignalR.Client;



using IxreNex.Abstractions.Connect;

using IxreNex.Models;



namespace IxreNex.WF.Communication.DownloadService

{
    /// <summary>

    /// Binding para eventos SignalR de DownloadServiceHub.

    /// </summary>

    public static class DownloadServiceBinding

    {

        /// <summary>

        /// Registra en <paramref name="proxy"/> los handlers para recibir notificaciones del hub

        /// <c>DownloadServiceHub</c>. Cada handler delega en los métodos de <typeparamref name="T"/>.

        /// </summary>

        public static void RegisterDownloadPushHandlers<T>(this IHubProxy proxy, T implementation)

            where T : IDownloadServicePush

        {

            // The string must match exactly the method name the server invokes; three of these
            // subscriptions share the CFDIDownloadedEventArgs payload type.
            proxy.On<CFDIDownloadedEventArgs>("RefreshDetailIfCurrentRequest",

                async (CFDIDownloadedEventArgs item) =>

                {

                    await implementation.RefreshDetailIfCurrentRequest(item);

                });



            proxy.On<CFDIDownloadedEventArgs>("UpdateMasterAndDetail",

                async (CFDIDownloadedEventArgs item) =>

                {

                    await implementation.UpdateMasterAndDetail(item);

                });



            proxy.On<CFDIDownloadedEventArgs>("UpdateDownload",

                async (CFDIDownloadedEventArgs item) =>

                {

                    await implementation.UpdateDownload(item);

                });



            // The single argument is deserialized into a HashSet, so duplicate error entries
            // collapse according to the element type's equality.
            proxy.On<HashSet<Models.Storage.Data.FielErrorDownloadAutomatic>>("OnFielValidatorErrorAsync",

                async (HashSet<Models.Storage.Data.FielErrorDownloadAutomatic> errors) =>

                {

                    await implementation.OnFielValidatorErrorAsync(errors);

                });



            // The two-argument overload binds the server call's arguments by position: the first
            // becomes the requests, the second the packages.
            proxy.On<IEnumerable<Models.Storage.Descargas.DownloadRequest>, List<Models.Storage.Descargas.DownloadReqPackage>>(

                "ReceiveCompanyRequests", async (requests, packages) =>

                {

                    await implementation.ReceiveCompanyRequests(requests, packages);

                });

        }

    }

}
