using IxreNex.Abstractions.Connect;
using IxreNex.Connect.HubCompany;
using Microsoft.AspNet.SignalR;

namespace IxreNex.Connect.Hubs
{
    /// <summary>
    /// El contexto del hub de empresas, para avisar a sus clientes fuera de una llamada al hub.
    /// </summary>
    public static class CompanyHub
    {
        public static IHubContext<ICompanyServicePush> CompanyHubContext => GlobalHost.ConnectionManager.GetHubContext<HubCompanyService, ICompanyServicePush>();
    }
}
