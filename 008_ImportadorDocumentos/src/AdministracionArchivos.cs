/*
 * Wraps the importer's file work: creating, reading, overwriting and appending text files,
 * deleting files, checking whether a file exists and when it was created, and opening a file in
 * Notepad. The text helpers catch exceptions. They return the exception text on failure and an
 * empty string on success. It also builds an XML progress document: a Registros root with a start
 * timestamp and four counters set to "0". One counter at a time is updated by loading the file,
 * setting that child's value and overwriting the file with the result.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Xml.Linq;

namespace Importador_Documentos
{
    class AdministracionArchivos
    {
        public string CreaArchivo(string aRuta, string aNombreArchivo)
        {
            try
            {
                // The path is built by plain concatenation, so aRuta must already end with a
                // directory separator. Opening the writer creates the file, or truncates an
                // existing one, and closing it leaves the file empty.
                StreamWriter sw = new StreamWriter(aRuta + aNombreArchivo);
                sw.Close();
                return "";
            }
            catch (Exception ex)
            {
                return (ex.ToString());
            }
        }

        public string LeerContenido(string aRuta)
        {
            string Resultado = "";
            try
            {
                StreamReader sr = new StreamReader(aRuta);
                Resultado = sr.ReadToEnd();
                sr.Close();
                return Resultado;
            }
            catch (Exception ex)
            {
                return (ex.ToString());
            }
        }

        public static string EscribirContenido(string aRuta, string aContenido)
        {
            try
            {
                // The false argument means overwrite, so any previous content is replaced rather
                // than extended.
                StreamWriter Archivo = new StreamWriter(aRuta, false);
                Archivo.Write(aContenido);
                Archivo.Close();
                return "";
            }
            catch (Exception ex)
            {
                return (ex.ToString());
            }
        }

        public static string EscribirBitácora(string aRuta, string aContenido)
        {
            try
            {
                // The true argument appends, so each call adds to the end of the log and creates
                // the file if it is absent.
                StreamWriter Archivo = new StreamWriter(aRuta, true);
                Archivo.Write(aContenido);
                Archivo.Close();
                return "";
            }
            catch (Exception ex)
            {
                return (ex.ToString());
            }
        }

        public static void AbrirArchivoBlockNotas(string aRuta)
        {
            Process.Start("notepad", aRuta);
        }

        public static bool ExisteArchivo(string aRuta)
        {
            return File.Exists(aRuta);
        }

        public static XDocument ConstruyeXmlRegistros()
        {
            XDocument xDoc = new XDocument
            (
                new XElement("Registros",
                    new XElement("FechaInicioImportacion", DateTime.Now.ToString("dd-MM-yyyy hh:mm:ss")),
                    new XElement("RegistroActualEmitido", "0"),
                    new XElement("TotalRegistrosEmitido", "0"),
                    new XElement("RegistroActualRecibido", "0"),
                    new XElement("TotalRegistrosRecibido", "0")
                )
            );

            return xDoc;
        }

        /// <summary>
        /// Unlike the text helpers, nothing here is caught. A missing file, invalid XML, or a
        /// missing Registros root or aNodo child throws to the caller. EscribirContenido's returned
        /// error text is not checked.
        /// </summary>
        public static void EscribeValorRegistros(string aNodo, string aValor, string aRutaArchivo)
        {
            XDocument xdoc = new XDocument();

            xdoc = XDocument.Load(aRutaArchivo);
            xdoc.Element("Registros").Element(aNodo).Value = aValor;

            AdministracionArchivos.EscribirContenido(aRutaArchivo, xdoc.ToString());
        }

        public static void EliminaArchivo(string aRuta)
        {
            try
            {
                // File.Delete does nothing when the file does not exist, and any exception it
                // throws is swallowed, so callers get no signal either way.
                File.Delete(aRuta);
            }
            catch (Exception)
            {
            }
        }
        public static DateTime getFileCreatioDate(string path)
        {
            // The current time is the fallback when the file is missing or reading its creation
            // time throws.
            DateTime result = DateTime.Now;
            try
            {
                if (File.Exists(path))
                {
                    result = File.GetCreationTime(path);
                }
                return result;
            }
            catch
            { return result; }
            

        }
    }
}
