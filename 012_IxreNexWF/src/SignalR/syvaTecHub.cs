/*
 * Empty hub whose context SignalRService uses to reach clients.
 */
using Microsoft.AspNet.SignalR;
using Microsoft.AspNet.SignalR.Hubs;

namespace IxreNex.WF.SignalR
{
    public class syvaTecHub : Hub
    {
    }
}
