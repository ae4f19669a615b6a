namespace IxreNex.Models.Cliente
{
    /// <summary>
    /// Dirección de los hubs del servicio y tiempos de espera de cada llamada (ms).
    /// </summary>
    public partial class SignalRClientConfig
    {
        public int Port { get; set; }

        public string BaseAddress { get; set; }

        public int HubMethodTimeoutMs { get; set; } = 300000;

        public int CancelTimeoutMs { get; set; } = 30000;
    }
}
