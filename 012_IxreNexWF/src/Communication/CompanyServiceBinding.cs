/*
 * Binds a SignalR hub proxy to an ICompanyServicePush implementation, so each of two named server
 * messages is forwarded, with its deserialized arguments, to the implementation's method of the
 * same name.
 */
using System.Collections.Generic;
using Microsoft.AspNet.SignalR.Client;
using IxreNex.Abstractions.Connect;
using IxreNex.Models;
using IxreNex.Models.Storage.Descargas;

namespace IxreNex.WF.Communication
{
    public static class CompanyServiceBinding
    {
        public static void RegisterCompanyPushHandlers<T>(this IHubProxy proxy, T implementation) where T : ICompanyServicePush
        {
            // The string must match the name the server invokes, and the arguments are
            // deserialized in order into the listed types.
            proxy.On<IEnumerable<DownloadRequest>, List<DownloadReqPackage>>(
                 "ReceiveCompanyRequests", async (requests, packages) => await implementation.ReceiveCompanyRequests(requests, packages));

            proxy.On<SchemaUpdateProgressEventArgs>(
                "CompanySchemaProgress", async (progressItem) => await implementation.CompanySchemaProgress(progressItem));
        }
    }
}
