using System.Threading;

namespace IxreNex.XmlDownload.Workers
{
    /// <summary>
    /// Cuenta los inicios de sesión del scraping en el portal del SAT: intentos y tasa de éxito,
    /// que la estrategia de scraping usa para ajustar cuántos workers corren.
    /// </summary>
    public static class ScrapingDownloadService
    {
        private static int _loginTotalAttempts;
        private static int _loginSuccesses;

        public static int LoginTotalAttempts => Volatile.Read(ref _loginTotalAttempts);

        /// <summary>Porcentaje (0 a 100) de inicios de sesión exitosos, como lo lee la válvula de presión; 100 sin intentos.</summary>
        public static double LoginSuccessRate
        {
            get
            {
                int total = LoginTotalAttempts;
                return total == 0 ? 100.0 : Volatile.Read(ref _loginSuccesses) * 100.0 / total;
            }
        }

        public static void RegisterLogin(bool success)
        {
            Interlocked.Increment(ref _loginTotalAttempts);
            if (success) Interlocked.Increment(ref _loginSuccesses);
        }
    }
}
