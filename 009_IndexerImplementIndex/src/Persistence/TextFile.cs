using System;
using System.IO;
using Indexer.Base;


namespace Indexer.Implement.Index.Persistence
{
    /// <summary>
    /// Crea el archivo de texto en claro para el documento en proceso
    /// cuando se indexa un documento
    /// </summary>
    public class TextFile
    {
        string path = string.Empty;
        string fileName = string.Empty;

        public TextFile(string path, string fileName)
        {
            this.path = path;
            this.fileName = fileName;
        }


        /// <summary>
        /// Overwrites any existing file of the same name; any write error is passed on to the
        /// caller.
        /// </summary>
        public void Write(string body)
        {
            string filePath = Path.Combine(path, fileName);
            
            try
            {
                File.WriteAllText(filePath, body);
            }
            catch (Exception)
            {
                throw;
            }            
        }
    }
}
