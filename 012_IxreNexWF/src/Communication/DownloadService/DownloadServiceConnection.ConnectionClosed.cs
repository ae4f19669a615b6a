using System;

namespace IxreNex.WF.Communication.DownloadService
{
    public partial class DownloadServiceConnection<TClientInterface>
    {
        /// <summary>
        /// Al cerrarse la conexión se reconecta, salvo que la conexión ya se haya liberado.
        /// </summary>
        private void OnConnectionClosed()
        {
            Console.WriteLine($"Conexión cerrada con {_hubName}");
            if (!_disposed)
            {
                _ = ReconnectAfterCloseAsync();
            }
        }
    }
}
