using System;
using System.Security.Principal;
using IxreNex.Models.Storage;
using Microsoft.Win32.SafeHandles;

namespace IxreNex.Infrastructure
{
    /// <summary>
    /// Ejecuta acciones con la identidad del usuario del servicio: el token es el de la
    /// identidad actual del proceso; con un token distinto de cero la acción corre suplantando
    /// a ese usuario.
    /// </summary>
    public class ImpersonationService : IImpersonationService
    {
        public IntPtr ObtenerUserToken()
        {
            return WindowsIdentity.GetCurrent().Token;
        }

        public void EjecutarComoUsuario(IntPtr token, Action accion)
        {
            if (token == IntPtr.Zero || token == WindowsIdentity.GetCurrent().Token)
            {
                accion();
                return;
            }
            WindowsIdentity.RunImpersonated(new SafeAccessTokenHandle(token), accion);
        }

        public void Ejecutar(Action accion)
        {
            EjecutarComoUsuario(ObtenerUserToken(), accion);
        }

        /// <summary>
        /// Las credenciales del usuario del servicio.
        /// </summary>
        public System.Net.ICredentials Credentials => System.Net.CredentialCache.DefaultCredentials;

        /// <summary>
        /// El servicio ya corre como su usuario: el alcance no cambia de identidad.
        /// </summary>
        public IDisposable Impersonate() => new Alcance();

        private sealed class Alcance : IDisposable
        {
            public void Dispose() { }
        }
    }
}
