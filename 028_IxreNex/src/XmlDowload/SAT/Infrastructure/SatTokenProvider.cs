using System;
using System.Threading;
using System.Threading.Tasks;
using System.Security.Cryptography.X509Certificates;
using System.Web; // UrlDecode
using IxreNex.XmlDowload.SAT.Model;
using IxreNex.XmlDowload.SAT.WS;
using IxreNex.XmlDowload.SAT.Domain;

namespace IxreNex.XmlDowload.SAT.Infrastructure
{
    /// <summary>
    /// Implementación de ISatTokenProvider que gestiona el ciclo de vida del token SAT:
    /// autenticación, cacheo con vigencia controlada, y renovación segura con double-check pattern.
    /// </summary>
    internal sealed class SatTokenProvider : ISatTokenProvider
    {
        /// <summary>
        /// The endpoints and certificate are fixed for the provider's lifetime, so every token it
        /// hands out belongs to this one taxpayer certificate.
        /// </summary>
        private readonly SatEndpoints _endpoints;
        private readonly X509Certificate2 _certificate;
        private readonly TimeSpan _tokenLifetime;

        // Semáforo para evitar múltiples autenticaciones simultáneas
        private readonly SemaphoreSlim _semaphore = new SemaphoreSlim(1, 1);

        /// <summary>Token WRAP cacheado. Volatile para visibilidad entre threads sin lock.</summary>
        private volatile string _cachedToken;

        /// <summary>Momento en que el token cacheado expirará.</summary>
        private DateTime _tokenExpiresUtc;

        /// <summary>Margen de seguridad: se renueva el token 30s antes de que expire en SAT.</summary>
        private static readonly TimeSpan SafetyMargin = TimeSpan.FromSeconds(30);

        /// <summary>
        /// Crea un proveedor de token con los endpoints y certificado FIEL del contribuyente.
        /// </summary>
        /// <param name="endpoints">URLs de autenticación SAT.</param>
        /// <param name="certificate">Certificado FIEL (.cer + .key) del contribuyente que consulta.</param>
        /// <param name="tokenLifetime">Vigencia del token WRAP (default: 5 minutos, configurable).</param>
        public SatTokenProvider(
            SatEndpoints endpoints,
            X509Certificate2 certificate,
            TimeSpan? tokenLifetime = null)
        {
            // Null endpoints or certificate are rejected here, so authentication never has to
            // handle missing configuration.
            _endpoints = endpoints ?? throw new ArgumentNullException(nameof(endpoints));
            _certificate = certificate ?? throw new ArgumentNullException(nameof(certificate));
            // With the 5-minute default and the 30-second margin, a cached token is reused for at
            // most 4 minutes 30 seconds.
            _tokenLifetime = tokenLifetime ?? TimeSpan.FromMinutes(5);
            // Starting at MinValue keeps the token invalid until the first successful
            // authentication.
            _tokenExpiresUtc = DateTime.MinValue;
        }

        /// <summary>
        /// Indica si el token cacheado es válido y no ha expirado.
        /// </summary>
        public bool HasValidToken
        {
            get
            {
                // A null token is treated as invalid whatever the expiry time says, which is how
                // Invalidate and failed sign-ins force a new authentication.
                if (_cachedToken == null)
                    return false;

                // The margin is subtracted so a token is never handed out in its last 30 seconds.
                // For example, a token obtained at 10:00:00 stops being reused at 10:04:30.
                return DateTime.UtcNow < _tokenExpiresUtc - SafetyMargin;
            }
        }

        /// <summary>
        /// Obtiene el token WRAP SAT. Si el cacheado es válido, lo retorna.
        /// Si expiró, autentica contra SAT y actualiza el cache.
        /// Double-check pattern para evitar multiple auth en escenarios concurrentes.
        /// </summary>
        public async Task<string> GetTokenAsync(CancellationToken cancellationToken = default)
        {
            // Fast path: token válido en cache (sin await)
            if (HasValidToken)
                return _cachedToken;

            // Only one caller at a time can reach the authentication call. Others wait here and
            // then usually take the cached token in the second check.
            await _semaphore.WaitAsync(cancellationToken).ConfigureAwait(false);
            try
            {
                // Double-check: otro thread pudo haber renovado mientras esperábamos
                if (HasValidToken)
                    return _cachedToken;

                // Cancellation is checked again after the wait, because the caller may have
                // cancelled while queued and the request should not be sent.
                cancellationToken.ThrowIfCancellationRequested();

                // Autenticar contra SAT usando el certificado FIEL del contribuyente
                var auth = new SatAuthentication(_endpoints.UrlAutentica, _endpoints.UrlAutenticaAction);
                // The request is built and signed with the certificate before it is sent. Each
                // renewal uses a new authentication object.
                auth.Generate(_certificate);
                var response = await auth.Send(null).ConfigureAwait(false);

                // Both a non-OK status and an empty value count as failure. The cache is cleared
                // so no later caller reuses an older token after a failed renewal.
                if (!response.IsOk() || string.IsNullOrEmpty(response.Valor))
                {
                    _cachedToken = null;
                    throw new InvalidOperationException(
                        $"Error de autenticación SAT: {response.CodigoEstatus} - {response.Mensaje}");
                }

                // Actualizar cache y vigencia
                _cachedToken = $@"WRAP access_token=""{HttpUtility.UrlDecode(response.Valor)}""";
                // Expiry is measured from when the response arrived, not from when the request was
                // sent.
                _tokenExpiresUtc = DateTime.UtcNow.Add(_tokenLifetime);

                return _cachedToken;
            }
            finally
            {
                // The release is in finally so that a thrown authentication error or a
                // cancellation does not leave later callers blocked.
                _semaphore.Release();
            }
        }

        /// <summary>
        /// Invalida el token cacheado. Se fuerza re-autenticación en la próxima llamada.
        /// </summary>
        public void Invalidate()
        {
            // Clearing the token is enough on its own to make HasValidToken false. The expiry is
            // reset as well for consistency.
            _cachedToken = null;
            _tokenExpiresUtc = DateTime.MinValue;
        }
    }
}
