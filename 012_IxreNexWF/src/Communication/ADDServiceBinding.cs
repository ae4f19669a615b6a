/*
 * Routes the hub's "OnSACIStatusChanged" calls to an IADDServicePush implementation, passing the
 * two flags, endpoint and directory string unchanged and awaiting the implementation's task.
 */
using Microsoft.AspNet.SignalR.Client;
using System;
using IxreNex.Abstractions.Connect;

namespace IxreNex.WF.Communication
{
    public static class ADDServiceBinding
    {
        public static void RegisterADDPushHandlers<T>(this IHubProxy proxy, T implementation) where T : IADDServicePush
        {
            // The type arguments must match the order and types the server sends.
            proxy.On<bool,bool,string, string>("OnSACIStatusChanged", async (IsSaciInstalled,isActive,endpoint, getTempDirectory) =>
            {                    
               await implementation.OnSACIStatusChanged(IsSaciInstalled,isActive,endpoint, getTempDirectory);
            });
        }

    }
}
