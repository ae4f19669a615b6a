/*
 * Loads the .xml files found in the folder's top level into the SQL table admSecudoc, which is
 * recreated on each run. A row is added for each file whose Comprobante root has a version
 * attribute and a date in the expected format. All the work runs in the constructor, which reports
 * through the given BackgroundWorker: first the file total, then a running count after each file,
 * whether inserted or skipped. Errors reach the caller through Globales.gError. Per-file problems
 * are appended to the log at Globales.gRutaBitacora. After the loop, indexes are built on the
 * identifier, series, folio and date columns, and on series, folio and date together.
 */
using System;
using System.Xml;
using System.IO;
using System.ComponentModel;
namespace Importador_Documentos
{
    class AgregaDocumentosDesdeCarpeta
    {
        public AgregaDocumentosDesdeCarpeta(string aRutaDirectorioOrigen, BackgroundWorker aWorkerDesdeCarpeta)
        {
            // Only the empty string is rejected here. Any other unusable path fails inside the try
            // below and lands in its catch.
            if (aRutaDirectorioOrigen == "")
            {
                Globales.gError = "Debes especificar un directorio origen";
                return;
            }

            ManejoTablasSQL mSQL = new ManejoTablasSQL();
            XmlDocument XmlDoc = new XmlDocument();
            FileInfo[] Arch;
            string Serie = "";
            string Folio = "";
            string Consulta = "";
            DateTime Fecha = DateTime.MinValue;
            int Cuenta = 0;
            try
            {
                DirectoryInfo Dir = new DirectoryInfo(aRutaDirectorioOrigen);
                Arch = Dir.GetFiles("*.xml");

                // This first report carries the total number of files. The later reports carry
                // running counts 1, 2, … up to that total. With no files, only a total of 0 is
                // reported.
                aWorkerDesdeCarpeta.ReportProgress(Arch.Length);

                // Any non-empty result counts as failure: nothing is imported and the worker is
                // asked to cancel.
                Globales.gError = mSQL.AbreConexion(Globales.gStrBDSQL);

                if (Globales.gError == "")
                {
                    // Recreating the table discards rows from any earlier import. Because id is an
                    // identity column, the inserts supply only the other five columns.
                    mSQL.EjecutaNonQuery("DROP TABLE admSecudoc");
                    mSQL.EjecutaNonQuery("CREATE TABLE admSecudoc ( id INT NOT NULL IDENTITY PRIMARY KEY, ciddocaldi [varchar](25), cserie [varchar](25), cfolio [varchar](25), cfecha DATETIME NOT NULL, cxml text NOT NULL);");

                    for (int i = 0; i < Arch.Length; i++)
                    {
                        // The same XmlDocument is reused, and Load replaces its previous content.
                        // A malformed file throws here, which leaves the loop for the outer catch
                        // and ends the whole import.
                        XmlDoc.Load(Arch[i].FullName);
                        // local-name() matches Comprobante whatever its namespace. Lowercase
                        // version/serie/folio/fecha attributes are tried first. Capitalized
                        // Version/Serie/Folio/Fecha are used only when the lowercase version
                        // attribute is absent.
                        if (XmlDoc.SelectSingleNode("/*[local-name()='Comprobante']/@version") != null)
                        {

                            try
                            {
                                // A missing attribute makes SelectSingleNode return null. Reading
                                // .Value then throws, and the catch stores an empty series.
                                Serie = XmlDoc.SelectSingleNode("/*[local-name()='Comprobante']/@serie").Value;
                            }
                            catch
                            {
                                Serie = "";
                            }
                            try
                            {
                                Folio = XmlDoc.SelectSingleNode("/*[local-name()='Comprobante']/@folio").Value;
                            }
                            catch
                            {
                                Folio = "";
                            }
                            try
                            {
                                // The date must match the pattern exactly. For example, a value
                                // with fractional seconds or a time-zone suffix fails to parse.
                                // The file is then logged by series and folio, counted as handled
                                // and skipped without an insert.
                                Fecha = System.DateTime.ParseExact(XmlDoc.SelectSingleNode("/*[local-name()='Comprobante']/@fecha").Value, @"yyyy-MM-ddTHH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                                String aux2 = "\r\nEl documento Serie = " + Serie + ", Folio = " + Folio + " contiene una fecha inválida";
                                AdministracionArchivos.EscribirBitácora(Globales.gRutaBitacora, aux2);
                                Cuenta++;
                                aWorkerDesdeCarpeta.ReportProgress(Cuenta);
                                continue;
                            }
                        }
                        else if (XmlDoc.SelectSingleNode("/*[local-name()='Comprobante']/@Version") != null)
                        {

                            try
                            {
                                Serie = XmlDoc.SelectSingleNode("/*[local-name()='Comprobante']/@Serie").Value;
                            }
                            catch
                            {
                                Serie = "";
                            }
                            try
                            {
                                Folio = XmlDoc.SelectSingleNode("/*[local-name()='Comprobante']/@Folio").Value;
                            }
                            catch
                            {
                                Folio = "";
                            }
                            try
                            {
                                // Same exact-format rule as the lowercase branch, applied to the
                                // capitalized Fecha attribute.
                                Fecha = System.DateTime.ParseExact(XmlDoc.SelectSingleNode("/*[local-name()='Comprobante']/@Fecha").Value, @"yyyy-MM-ddTHH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                                String aux2 = "\r\nEl documento Serie = " + Serie + ", Folio = " + Folio + " contiene una fecha inválida";
                                AdministracionArchivos.EscribirBitácora(Globales.gRutaBitacora, aux2);
                                Cuenta++;
                                aWorkerDesdeCarpeta.ReportProgress(Cuenta);
                                continue;
                            }
                        }
                        else
                        {
                            // Only the file name can be logged here, because no series or folio
                            // has been read.
                            String aux3 = "\r\nEl archivo " + Arch[i].Name + " no contiene la versión del comprobante";
                            AdministracionArchivos.EscribirBitácora(Globales.gRutaBitacora, aux3);
                            Cuenta++;
                            aWorkerDesdeCarpeta.ReportProgress(Cuenta);
                            continue;
                        }

                        // If neither version attribute is present, the file is logged and skipped
                        // and no row is inserted. Single quotes are doubled so the
                        // values fit inside SQL string literals.
                        mSQL.EjecutaNonQuery("INSERT INTO admSecudoc (ciddocaldi, cserie, cfolio, cfecha, cxml) VALUES ('0','" + Serie.Replace("'", "''") + "','" + Folio.Replace("'", "''") + "','" + Fecha.ToString("yyyyMMdd HH:mm:ss") + "','" + XmlDoc.OuterXml.Replace("'","''") + "');");

                        // Counting after the insert keeps every reported value equal to the number
                        // of files handled so far. Inserted and skipped files both count, so the
                        // final count equals the total reported first.
                        Cuenta++;
                        aWorkerDesdeCarpeta.ReportProgress(Cuenta);
                    }
                    
                    // All five index statements are concatenated into one batch and sent in a
                    // single call, after every row has been inserted.
                    Consulta += "CREATE  NONCLUSTERED INDEX IIDOCALDI ON dbo.admSecudoc ( CIDDOCALDI ) ";
                    Consulta += "WITH( STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY];";
                    Consulta += "CREATE  NONCLUSTERED INDEX ISERIE ON dbo.admSecudoc ( CSERIE ) ";
                    Consulta += "WITH( STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY];";
                    Consulta += "CREATE  NONCLUSTERED INDEX IFOLIO ON dbo.admSecudoc ( CFOLIO ) ";
                    Consulta += "WITH( STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY];";
                    Consulta += "CREATE  NONCLUSTERED INDEX IFECHA ON dbo.admSecudoc ( CFECHA ) ";
                    Consulta += "WITH( STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY];";
                    Consulta += "CREATE  NONCLUSTERED INDEX ISERFOLFECH ON dbo.admSecudoc ( CSERIE, CFOLIO, CFECHA ) ";
                    Consulta += "WITH( STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY];";

                    mSQL.EjecutaNonQuery(Consulta);
                }
                else
                {
                    // CancelAsync only sets the worker's cancellation-pending flag. The
                    // constructor then returns normally, with gError holding the connection error.
                    aWorkerDesdeCarpeta.CancelAsync();
                }
            
            }
            catch(Exception ex)
            {
                // The caller sees only this general message in gError, while the full exception
                // text goes to the log. The worker is then asked to cancel.
                Globales.gError = "Error al extraer documentos de secudoc";
                AdministracionArchivos.EscribirBitácora(Globales.gRutaBitacora, ex.ToString());
                aWorkerDesdeCarpeta.CancelAsync();
            }
        }
    }
}
