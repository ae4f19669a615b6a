/*
 * Copies every record of the Documents table in a SQLite file into the SQL Server table
 * admSecudoc, which is dropped and recreated on each run, and then indexes it. The constructor
 * does all the work. It reads a row count and then the rows from the two result sets that
 * ManejoArchivoDB opens. It passes each row's XML to getAttributes to pull serie, folio and fecha
 * from the Comprobante element, in either the lowercase or the capitalized attribute scheme, and
 * inserts one row per valid record. Records with unreadable XML, a non-numeric folio or a bad date
 * are written to the log and skipped, but they still advance the progress count reported to the
 * BackgroundWorker.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Importador_Documentos;
using System.Windows.Forms;
using System.ComponentModel;
using System.IO;
using System.Data;
using System.Xml;
using System.Globalization;

namespace Importador_Documentos
{
    /// <summary>
    /// All work happens in the constructor, which runs the extraction to the end before returning;
    /// the instance keeps no state afterwards.
    /// </summary>
    class ExtraeDocumentosSecudoc
    {
        /// <summary>
        /// Se inicializan las variables de la clase
        /// </summary>
        /// <param name="aRutaSecudoc"></param>
        /// <param name="aWorkerExtraeSecudoc"></param>
        public ExtraeDocumentosSecudoc(string aRutaSecudoc, BackgroundWorker aWorkerExtraeSecudoc)
        {
            ManejoArchivoDB DB = new ManejoArchivoDB(); //Recibe el documento .db
            ManejoTablasSQL SQL = new ManejoTablasSQL(); //Manejo de tablas SQL
            string nvoXML = ""; //Variable para almacenar la fila completa de xml
            // Serie, folio and date are declared outside the loop, so each record overwrites the
            // previous record's values; on every path that reaches the insert, the version blocks
            // reassign serie and folio.
            string nvoSerie = ""; //Variable para almacenar la serie
            string nvoFolio = ""; //Variable para almacenar el folio
            string fecha = ""; //Variable para almacenar la fecha
            string docID = ""; //Variable para almacenar el ID del documento
            string query = ""; //Variable que tiene la query 

            DateTime dateFec = DateTime.MinValue;
            // Counts every record reached in the loop, inserted or skipped, so progress can reach
            // the total reported before the loop.
            int numRegsProcesados = 0;
            double val = 0;
            // Attribute names looked up on Comprobante. getAttributes tries this lowercase list
            // first and uses the capitalized list below only when none of these names is present.
            List<string> attrs32 = new List<string> {"version", "serie", "folio", "fecha"};
            List<string> attrs33 = new List<string> { "Version", "Serie", "Folio", "Fecha" };
            
            try
            {
                // ManejoTablasSQL methods catch their own exceptions and return error text, so the
                // DROP below does not stop the run when admSecudoc does not exist yet.
                Globales.gError = SQL.AbreConexion(Globales.gStrBDSQL); //Se abre la conexión con la base de datos SQL

                //Borro la tabla temporal
                SQL.EjecutaNonQuery("DROP TABLE admSecudoc");

                //Creo la tabla nuevamente
                SQL.EjecutaNonQuery("CREATE TABLE admSecudoc ( id INT NOT NULL IDENTITY PRIMARY KEY, ciddocaldi [varchar](25), cserie [varchar](25), cfolio [varchar](25), cfecha DATETIME NOT NULL, cxml text NOT NULL);");

                // AbreTablaDB runs a two-query batch, a COUNT(*) over Documents followed by SELECT
                // *, and leaves the reader on the count result; its return value is the one tested
                // by the check below.
                Globales.gError = DB.AbreTablaDB(aRutaSecudoc, "Documents"); //Se abre la tabla de datos de secudoc

                // Positions the reader on the single count row. The count is read as text, and if
                // that read fails, LeeCampoDB's error message makes Convert.ToInt32 throw, which
                // ends the stage through the outer catch.
                DB.LeeRegistroDB(); //Lee el primer registro para obtener el total de registros

                if (Globales.gError == "")
                {
                    //Se le reporta al progressbar el total de registros
                    aWorkerExtraeSecudoc.ReportProgress(Convert.ToInt32(DB.LeeCampoDB(0, 2)));

                    // Switches the reader from the count result to the Documents rows; without it,
                    // the next Read would hit the end of the count result and the loop would end
                    // at once.
                    DB.SiguienteResultado(); //Se apunta al siguiente resultado

                    // LeeRegistroDB returns an error text instead of "END" when Read throws; that
                    // text stops the stage through the catch below.
                    string leido;
                    while ((leido = DB.LeeRegistroDB()) != "END") //Comienza a leer registros de la base de datos
                    {
                        if (leido != "")
                        {
                            throw new Exception(leido);
                        }

                        // Column 3 is read as a string and column 0 through GetValue, so a numeric
                        // id becomes its decimal text. If the string read fails, LeeCampoDB's
                        // error message is parsed as XML, yields no attributes and the record is
                        // logged as damaged.
                        nvoXML = DB.LeeCampoDB(3, 1); //Guarda el registro leido del XML
                        docID = DB.LeeCampoDB(0, 2);  //Guarda el ID del documento leído

                        Dictionary< string, string > attrs;
                        
                        try
                        {
                            // getAttributes swallows its own parse errors and returns an empty
                            // dictionary. With no version key, the record is logged as damaged
                            // and skipped.
                            attrs = getAttributes( nvoXML, "Comprobante", attrs32, attrs33 );
                            // The FormatException only routes a record without a version attribute
                            // into the same catch as a parse failure.
                            if ( !attrs.ContainsKey("version") && !attrs.ContainsKey("Version") )
                            {
                                throw new FormatException();
                            }
                        }
                        catch
                        {
                            string msError = "\r\nDocumento dañado";

                            AdministracionArchivos.EscribirBitácora(Globales.gRutaBitacora, msError);

                            // Skipped records still count, so the progress bar keeps pace with the
                            // rows read.
                            numRegsProcesados++;

                            aWorkerExtraeSecudoc.ReportProgress(numRegsProcesados);

                            continue;
                        }

                        //inicio especial carta porte 3.2
                        if ( attrs.ContainsKey("version") )
                        {
                            // getAttributes returns keys from one list only, so after the version
                            // check exactly one of this block and the capitalized block below runs
                            // for each record.
                            try
                            {
                                if ( attrs.ContainsKey("serie") )
                                {
                                    nvoSerie = attrs[ "serie" ];
                                }
                                else
                                {
                                    nvoSerie = "";
                                }
                            }
                            catch
                            {
                                nvoSerie = "";
                            }
                            try
                            {
                                if ( attrs.ContainsKey("folio") )
                                {
                                    nvoFolio = attrs[ "folio" ];

                                    // The folio must parse as a double under the current culture.
                                    // For example, "123" passes, while "A-12" is logged and the
                                    // record is skipped without an insert. A missing folio
                                    // attribute is allowed and is stored as an empty string.
                                    if ( double.TryParse( nvoFolio, out val ) == false )
                                    {
                                        string msError = "\r\nEl archivo xml con Serie = " + nvoSerie + ", Folio = " + nvoFolio + ", Fecha = " + fecha + " contiene un folio inválido";

                                        AdministracionArchivos.EscribirBitácora(Globales.gRutaBitacora, msError);

                                        numRegsProcesados++;

                                        aWorkerExtraeSecudoc.ReportProgress(numRegsProcesados);

                                        continue;
                                    }
                                }
                                else
                                {
                                    nvoFolio = "";
                                }
                            }
                            catch
                            {
                                nvoFolio = "";
                            }
                            try
                            {
                                // Trims, then keeps the first 19 characters, the length of the
                                // yyyy-MM-ddTHH:mm:ss pattern, so fractional seconds or a trailing
                                // zone are dropped. A missing key or a value shorter than 19
                                // characters throws, and the catch logs an invalid date.
                                fecha = attrs["fecha"].Trim().Substring(0, 19);

                                // With the invariant culture, ParseExact rejects anything not in
                                // exactly that layout, such as a space in place of the T.
                                dateFec = DateTime.ParseExact(fecha, "yyyy-MM-ddTHH:mm:ss",
                                                        CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                                string msError = "\r\nEl documento Serie = " + nvoSerie + ", Folio = " + nvoFolio + " contiene una fecha inválida";

                                AdministracionArchivos.EscribirBitácora(Globales.gRutaBitacora, msError);

                                numRegsProcesados++;

                                aWorkerExtraeSecudoc.ReportProgress(numRegsProcesados);

                                continue;
                            }
                        }
                        //Fin especial carta porte 3.2

                        //inicio especial carta porte 3.3

                        if ( attrs.ContainsKey("Version") )
                        {
                            // Repeats the lowercase block with the capitalized keys of the other
                            // scheme; the folio and date rules are the same.
                            try
                            {
                                if ( attrs.ContainsKey("Serie") )
                                {
                                    nvoSerie = attrs[ "Serie" ];
                                }
                                else
                                {
                                    nvoSerie = "";
                                }
                            }
                            catch
                            {
                                nvoSerie = "";
                            }
                            try
                            {
                                if ( attrs.ContainsKey("Folio") )
                                {
                                    nvoFolio = attrs["Folio"];

                                    if (double.TryParse(nvoFolio, out val) == false)
                                    {
                                        string msError = "\r\nEl archivo xml con Serie = " + nvoSerie + ", Folio = " + nvoFolio + ", Fecha = " + fecha + " contiene un folio inválido";

                                        AdministracionArchivos.EscribirBitácora(Globales.gRutaBitacora, msError);

                                        numRegsProcesados++;

                                        aWorkerExtraeSecudoc.ReportProgress(numRegsProcesados);

                                        continue;
                                    }
                                }
                                else
                                {
                                    nvoFolio = "";
                                }
                            }
                            catch
                            {
                                nvoFolio = "";
                            }
                            try
                            {
                                // Fecha is required here too: a missing attribute throws
                                // KeyNotFoundException, which the catch logs as an invalid date.
                                fecha = attrs["Fecha"].Trim().Substring(0, 19);

                                // The parsed value is written to SQL as yyyyMMdd HH:mm:ss, a form
                                // that SQL Server reads the same under any language setting.
                                dateFec = DateTime.ParseExact(fecha, "yyyy-MM-ddTHH:mm:ss",
                                                        CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                                string msError = "\r\nEl documento Serie = " + nvoSerie + ", Folio = " + nvoFolio + " contiene una fecha inválida";

                                AdministracionArchivos.EscribirBitácora(Globales.gRutaBitacora, msError);

                                numRegsProcesados++;

                                aWorkerExtraeSecudoc.ReportProgress(numRegsProcesados);

                                continue;
                            }
                        }
                        //Fin especial carta porte 3.3

                        // Guarda los datos en la tabla temporal
                        SQL.EjecutaNonQuery("INSERT INTO admSecudoc (ciddocaldi, cserie, cfolio, cfecha, cxml) VALUES ('" + docID.Replace("'", "''") + "','" + nvoSerie.Replace("'", "''") + "','" + nvoFolio.Replace("'", "''") + "','" + dateFec.ToString( "yyyyMMdd HH:mm:ss" ) + "','" + nvoXML.Replace("'", "''") + "');");
                        
                        //Incrementa el contador de registros procesados
                        numRegsProcesados++;

                        //Incrementa el progressbar
                        aWorkerExtraeSecudoc.ReportProgress(numRegsProcesados);
                    }
                    
                    // The indexes are built once, after every row is in, as a single batch, on the
                    // id and on serie, folio and date, both separately and combined, the columns
                    // that ProcesoActualizacionTablas joins on.
                    query += "CREATE  NONCLUSTERED INDEX IIDOCALDI ON dbo.admSecudoc ( CIDDOCALDI ) ";
                    query += "WITH( STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY];";

                    query += "CREATE  NONCLUSTERED INDEX ISERIE ON dbo.admSecudoc ( CSERIE ) ";
                    query += "WITH( STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY];";

                    query += "CREATE  NONCLUSTERED INDEX IFOLIO ON dbo.admSecudoc ( CFOLIO ) ";
                    query += "WITH( STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY];";

                    query += "CREATE  NONCLUSTERED INDEX IFECHA ON dbo.admSecudoc ( CFECHA ) ";
                    query += "WITH( STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY];";

                    query += "CREATE  NONCLUSTERED INDEX ISERFOLFECH ON dbo.admSecudoc ( CSERIE, CFOLIO, CFECHA ) ";
                    query += "WITH( STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY];";
                    
                    // A failure here comes back as text, so the stage ends normally whether or not
                    // the indexes were created.
                    SQL.EjecutaNonQuery( query );
                }
                else
                {
                    // Reached when the SQLite table could not be opened; the worker is asked to
                    // stop and admSecudoc stays empty.
                    aWorkerExtraeSecudoc.CancelAsync(); //Se cancela el procesp
                }
            }
            catch (Exception ex)
            {
                // Any exception in the stage, including an error text thrown from the read loop,
                // sets a generic message in gError, logs the full exception and cancels the
                // worker; rows already inserted stay in admSecudoc.
                Globales.gError = "Error al extraer documentos de secudoc";
                //Se escribe el error en bitácora
                AdministracionArchivos.EscribirBitácora(Globales.gRutaBitacora, ex.ToString());  //Se guarda el error en la bitácora
                aWorkerExtraeSecudoc.CancelAsync();
            }
        } // Fin ExtraeDocumentosSecudoc
        
        /// <summary>
        /// Returns attributes of the first start element whose local name matches node, ignoring
        /// case, so both cfdi:Comprobante and comprobante match "Comprobante". Only names present
        /// on that element are added. If the XML is malformed or anything else throws, the error is
        /// swallowed and whatever was collected so far is returned, usually an empty dictionary.
        /// </summary>
        private Dictionary< string, string > getAttributes( string xml, string node, List< string > attrs32, List< string > attrs33 )
        {
            Dictionary< string, string > attrs = new Dictionary< string, string >();
            
            string currentReadNode;

            try
            {
                // Encoding.ASCII turns each non-ASCII character into '?', so attribute values with
                // accented letters come back altered.
                using ( XmlReader xmlReader = XmlReader.Create( new MemoryStream( Encoding.ASCII.GetBytes( xml ) ) ) )
                {
                    while ( xmlReader.Read() )
                    {
                        currentReadNode = xmlReader.LocalName;              
                        
                        if ( xmlReader.IsStartElement() && currentReadNode.ToLower().Equals( node.ToLower() ) )
                        {
                            // With both lists empty, the search stops at the first match and
                            // returns an empty dictionary.
                            if ( attrs32.Count <= 0 && attrs33.Count <= 0 )
                            {
                                break;
                            }
                            else
                            {
                                foreach( string attr in attrs32 )
                                {
                                    // The XmlReader indexer matches attribute names
                                    // case-sensitively and returns null when a name is absent,
                                    // which is what tells the two schemes apart.
                                    string attrValue = xmlReader[ attr ];

                                    if ( attrValue != null )
                                    {
                                        attrs.Add( attr, attrValue );
                                    }
                                }
                                
                                // If any lowercase attribute was found, the capitalized list is
                                // never tried. A document with only Version, Serie, Folio and
                                // Fecha adds nothing in the first loop and falls through to the
                                // second.
                                if ( attrs.Count > 0 )
                                {
                                    return attrs;
                                }
                                
                                foreach( string attr in attrs33 )
                                {
                                    string attrValue = xmlReader[ attr ];

                                    if ( attrValue != null )
                                    {
                                        attrs.Add( attr, attrValue );
                                    }
                                }
                                // Only the first matching element is read; any later ones are
                                // ignored.
                                break;
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            // The dictionary is empty when no matching element exists, when both lists are empty,
            // or when parsing failed before anything was added.
            return attrs;
        }
        
    }
}
