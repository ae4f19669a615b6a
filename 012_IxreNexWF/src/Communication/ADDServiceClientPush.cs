/*
 * Implements the push interface by re-raising each status call as the SaciStatusChanged event.
 */
using Microsoft.AspNet.SignalR.Client;
using System;
using System.Threading.Tasks;
using IxreNex.Abstractions.Connect;

namespace IxreNex.WF.Communication
{
    public class ADDServiceClientPush : IADDServicePush
    {        

        public event Action<bool,bool,string,string> SaciStatusChanged; 
        
        public Task OnSACIStatusChanged(bool IsSaciInstalled, bool isActive,string endpoint, string GetTempDirectory)
        {
            // Subscribers run synchronously before the already-completed task returns; with none
            // attached, the call does nothing.
            SaciStatusChanged?.Invoke(IsSaciInstalled,isActive,endpoint,GetTempDirectory);
            return Task.CompletedTask;
        }
    }
}
