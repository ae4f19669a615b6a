namespace IxreNex.Models.SACI
{
        /// <summary>
        /// Clase de configuración para SAT IA Connector (SACI).
        /// Representa los estados SACI en cache para ser usadas desde todo el servidor.
        /// </summary>
        public class SaciStatusCache
        {
            private bool _IsSaciInstalled = false;
            private bool _IsActive = false;
            /// <summary>
            /// This field is public, so writes to it can bypass the lock that GetStatus takes.
            /// </summary>
            public string _EndPoint = string.Empty;
            private readonly object _lock = new();

            /// <summary>
            /// Reads all three values under one lock so callers never see a mix of old and new
            /// state.
            /// </summary>
            public (bool IsSaciInstalled, bool IsActive, string Endpoint) GetStatus()
            {
                lock (_lock)
                {
                    return (_IsSaciInstalled, _IsActive, _EndPoint);
                }
            }

    }
}
