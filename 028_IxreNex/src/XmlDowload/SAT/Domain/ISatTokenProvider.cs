using System.Threading;
using System.Threading.Tasks;

namespace IxreNex.XmlDowload.SAT.Domain
{
    /// <summary>
    /// Proveedor del token WRAP de autenticación del SAT para un certificado FIEL.
    /// </summary>
    public interface ISatTokenProvider
    {
        /// <summary>Indica si hay un token vigente en cache.</summary>
        bool HasValidToken { get; }

        /// <summary>Token vigente, autenticando de nuevo si hace falta.</summary>
        Task<string> GetTokenAsync(CancellationToken cancellationToken = default);

        /// <summary>Descarta el token en cache.</summary>
        void Invalidate();
    }
}
