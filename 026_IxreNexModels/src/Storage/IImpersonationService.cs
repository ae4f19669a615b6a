using System;
using System.Security.Principal;

namespace IxreNex.Models.Storage
{
    /// <summary>
    /// Defines a contract for impersonating a Windows user and executing actions under that identity.
    /// </summary>
    /// <remarks>
    /// Implementations should ensure that all unmanaged resources related to impersonation are released properly
    /// to prevent security issues or resource leaks. The interface is typically used to access secure resources
    /// on behalf of another user, such as network shares or protected files.
    /// </remarks>
    public interface IImpersonationService
    {
        /// <summary>
        /// The returned token is an unmanaged handle. The caller owns it and must close it.
        /// </summary>
        IntPtr ObtenerUserToken();
        /// <summary>
        /// The token must stay valid until the action returns.
        /// </summary>
        void EjecutarComoUsuario(IntPtr token, Action accion);
        /// <summary>
        /// Presumably this obtains its own token, making it a wrapper over the two calls above.
        /// </summary>
        void Ejecutar(Action accion);

        /// <summary>
        /// The credentials of the user the service acts for, for network calls.
        /// </summary>
        System.Net.ICredentials Credentials { get; }

        /// <summary>
        /// Acts as that user until the returned scope is disposed.
        /// </summary>
        IDisposable Impersonate();
    }
}
