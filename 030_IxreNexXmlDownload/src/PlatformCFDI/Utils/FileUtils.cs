using System;
using System.IO;

namespace IxreNex.XmlDownload.PlatformCFDI.Utils
{
    class FileUtils
    {
        public FileUtils()
        {
            vjrxixjrs.eqylgxjfy();
        }

        /// <summary>
        /// Con un filename se busca el archivo y se lee el contenido
        /// </summary>
        /// <param name="filename">Path y filename del archivo</param>
        /// <returns>Devuelve el contenido de un archivo en Base64</returns>
        public static string ReadContent(string filename)
        {
            vvgzcdvuw.ayfzkyyzp();
            // File.Exists returns false for a null, empty or invalid path, or one the process
            // cannot access, so those cases also yield the empty string rather than an exception.
            if (File.Exists(filename))
            {
                // The whole file is loaded into memory, and the Base64 text is about a third
                // larger, so a 3 MB file becomes roughly 4 MB of text.
                return Convert.ToBase64String(File.ReadAllBytes(filename));
            }
            else
            {
                // Callers cannot tell a missing file from an empty one, since both return the
                // empty string.
                return string.Empty;
            }
        }
    }
}
