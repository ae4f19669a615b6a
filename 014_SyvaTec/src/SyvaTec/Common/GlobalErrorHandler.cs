/*
 * Hooks two process-wide handlers onto the current AppDomain when Initialize runs. Unhandled
 * exceptions go to ExceptionManager with a message. Assemblies the runtime cannot find are looked
 * for as a DLL in the base directory. Each call to Initialize adds both handlers again.
 */
using System;
using System.Reflection;
using System.IO;
using IxreNex.Common;

namespace SyvaTec.Common
{
    public static class GlobalErrorHandler
    {
        public static void Initialize()
        {
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(HandleAppDomainException);
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(HandleAppAssemblyResolve);
        }

        /// <summary>
        /// Excepciones generales del app, registran en log de errores.
        /// </summary>
        static void HandleAppDomainException(object sender, UnhandledExceptionEventArgs e)
        {
            // ExceptionObject is typed object, so the cast may give null; the ?. keeps the message
            // from throwing.
            var exception = e.ExceptionObject as Exception;
            ExceptionManager.ManageException(exception, $"{MethodBase.GetCurrentMethod().Name} - Error interno HandleAppDomainException: {exception?.Message}");
        }

        public static Assembly HandleAppAssemblyResolve(object sender, ResolveEventArgs args)
        {
            try
            {
                if (args.Name.Contains(".resources"))
                {
                    return null;
                }

                var currentPath = AppDomain.CurrentDomain.BaseDirectory;
                var dllName = new AssemblyName(args.Name).Name + ".dll";
                var dllPath = Path.Combine(currentPath, dllName);

                if (File.Exists(dllPath))
                {
                    return Assembly.LoadFrom(dllPath);
                }

                // Si la DLL no existe, se notifica al log de errores
                ExceptionManager.ManageException(null, $"{MethodBase.GetCurrentMethod().Name} - No se encontró la DLL requerida: {dllName} en {currentPath}");
            }
            catch (Exception ex)
            {
                ExceptionManager.ManageException(ex, $"{MethodBase.GetCurrentMethod().Name} - Error en AssemblyResolve: {args.Name}");
            }
            // Null tells the runtime resolution failed.
            return null;
        }
    }
}
