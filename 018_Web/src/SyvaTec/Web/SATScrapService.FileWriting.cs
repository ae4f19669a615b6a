/*
 * Writes a byte array to a file path asynchronously and hands any exception to ExceptionManager
 * instead of letting it escape from this method. It also declares two progress delegate types for
 * this partial class, built on SATRetriever argument types.
 */
using Microsoft.Playwright;
using System;
using System.IO;
using System.Net.Http;
using System.Net.Mail;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using System.Xml.Schema;
using System.Xml.Serialization;
using Path = System.IO.Path;
using SyvaTec.Common;
using SyvaTec.Utils;

namespace SyvaTec.Web
{
    /// <summary>
    /// Descripción breve de Service
    /// </summary>
    public partial class SATScrapService
    {
        public delegate void CreateAdvanceHandler(object sender, SATRetriever.CreateAdvanceArgs args);
        public delegate void AdvanceHandler(object sender, SATRetriever.AdvanceArgs args);

        // Método para guardar un archivo en formato binario
        public async Task WriteFileAsync(string filePath, byte[] data)
        {
            // Both branches open the stream with FileMode.Create, which truncates an existing file
            // or creates a new one, so the File.Exists check leads to the same result either way.
            try
            {
                // Verificar si el archivo ya existe
                if (File.Exists(filePath))
                {
                    // Sobrescribir el archivo si ya existe
                    using (var fileStream = new FileStream(filePath, FileMode.Create, FileAccess.Write, FileShare.None, 4096, true))
                    {
                        // The stream is opened with a 4096-byte buffer and asynchronous I/O
                        // enabled, and the whole array is written in one call.
                        await fileStream.WriteAsync(data, 0, data.Length);
                    }
                }
                else
                {
                    // Crear el archivo si no existe
                    using (var fileStream = new FileStream(filePath, FileMode.Create, FileAccess.Write, FileShare.None, 4096, true))
                    {
                        await fileStream.WriteAsync(data, 0, data.Length);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors such as a missing directory, a locked file or a null data array
                // (data.Length throws) are caught here and passed on with the path and message,
                // not rethrown by this method.
                ExceptionManager.ManageException(ex, $"WriteFileAsync Error al escribir el archivo {filePath}: {ex.Message}", "");
            }
        }
    }
}
