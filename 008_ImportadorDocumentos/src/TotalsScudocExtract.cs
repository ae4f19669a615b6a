/*
 * Counts the documents read from an external "Documents" table and the rows of the SQL table
 * admSecudoc, and exposes the two totals as public fields. The constructor runs a fixed sequence:
 * it rebuilds admSecudocTmp from every usable document record, counts it into TotalActual, counts
 * admSecudoc into TotalLast, and then drops the temporary table. Each record's XML is read for
 * serie, folio and fecha on its Comprobante element, under either lowercase or capitalized
 * attribute names, and records that fail these checks are skipped. Progress appears on the shared
 * Globales.forBarraAvance form. Errors surface through Globales.gError or leave a total at zero.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Xml;
using System.Windows.Forms;
using System.Globalization;





namespace Importador_Documentos
{
    public class TotalsScudocExtract
    {
       
        /// <summary>
        /// Row count of admSecudocTmp after loading; it stays 0 if the load or the count fails.
        /// </summary>
        public int TotalActual;
        /// <summary>
        /// Row count of admSecudoc; it stays 0 if the count fails.
        /// </summary>
        public int TotalLast;
        private const string k_Collate_SQL = "collate Modern_Spanish_CI_AS";
        /// <summary>
        /// All the work happens here, and the order matters. The first count needs the filled temp
        /// table, and the drop must come last. Every step uses the connection string in
        /// Globales.gStrBDSQL.
        /// </summary>
        public TotalsScudocExtract(String aRutaSecudoc)
        {
            filladmSecudocTmp(aRutaSecudoc);
            getActaulTotals();
            getLastTotals();
            deleteTempralTable();
        }

        //***************************************************************************
        private void filladmSecudocTmp( String aRutaSecudoc)
        {
            // Any exception here is stored in Globales.gError and the progress form is closed; a
            // failed load still leaves the temp table partly
            // filled or absent and TotalActual stays 0.
            try
            {
                // objEnt walks the document records, while nTabla is used once to read the record
                // total for the progress bar.
                ManejoArchivoDB objEnt = new ManejoArchivoDB();
                ManejoArchivoDB nTabla = new ManejoArchivoDB();
                ManejoTablasSQL objSQL = new ManejoTablasSQL();
                string strSql = "";
                string strCancellation = "";
                string strSerie = "";
                string strFolio = "";
                string strXML = "";
                string ciddocaldi = "";
                DateTime fecha = DateTime.MinValue;
                // convert only receives the folio parse result. errorNumberItems is incremented
                // for each record as it leaves the loop, on every path.
                int errorNumberItems = 0; double convert;

                // Attribute lookups are case-sensitive, so each list covers one spelling.
                // getAttributes tries attrs32 first.
                List<string> attrs32 = new List<string> { "version", "serie", "folio", "fecha" };
                List<string> attrs33 = new List<string> { "Version", "Serie", "Folio", "Fecha" };
                // AbreConexion's result is kept as error text, and nothing below runs unless it is
                // blank.
                Globales.gError = objSQL.AbreConexion(Globales.gStrBDSQL);
                if (String.IsNullOrWhiteSpace(Globales.gError))
                {
                    
                    // The table is dropped and recreated so each run starts empty with a fresh
                    // identity sequence.
                    objSQL.EjecutaNonQuery("DROP TABLE admSecudocTmp");
                    objSQL.EjecutaNonQuery("CREATE TABLE admSecudocTmp ( id INT NOT NULL IDENTITY PRIMARY KEY, ciddocaldi [varchar](25), cserie [varchar](25), cfolio [varchar](25), cfecha DATETIME NOT NULL);");
                    // The pause button is disabled while the totals are computed.
                    Globales.forBarraAvance.enbleBtn_Pausa(false);                    
                    Globales.forBarraAvance.Visible = true;
                    Globales.forBarraAvance.Text = "Calculando número de documentos actuales";
                    Globales.forBarraAvance.Minimo = 0;
                    Globales.forBarraAvance.ValorProcentaje = 1;

                    // A separate read of the same source returns the record total in field (0, 2)
                    // of its first row, and that total becomes the bar's maximum. A non-numeric
                    // value throws and ends the load through the outer catch.
                    Globales.gError = nTabla.AbreTablaDBTotalRegs(aRutaSecudoc, "Documents");
                    nTabla.LeeRegistroDB();
                    Globales.forBarraAvance.Maximo = Convert.ToInt32(nTabla.LeeCampoDB(0, 2));
                    Globales.forBarraAvance.Show();
                    
                    
                    // LeeRegistroDB and SiguienteResultado are each called once here, before the
                    // loop's own reads begin.
                    Globales.gError = objEnt.AbreTablaDB(aRutaSecudoc, "Documents");
                    objEnt.LeeRegistroDB();
                 
                    objEnt.SiguienteResultado();                   

                    // The reader returns "END" once there are no more records, and an error
                    // text when a record cannot be read, which ends the load through the catch.
                    string leido;
                    while ((leido = objEnt.LeeRegistroDB()) != "END")
                    {            
                        if (leido != "")
                        {
                            throw new Exception(leido);
                        }
                        // Field (3, 1) holds the document XML, and field (0, 2) holds the
                        // identifier stored as ciddocaldi.
                        strXML = objEnt.LeeCampoDB(3, 1);
                        ciddocaldi = objEnt.LeeCampoDB(0, 2);
                        Dictionary<string, string> campos;
                        try
                        {
                               // getAttributes swallows XML errors and returns what it collected.
                               // A document that fails to parse before its Comprobante element
                               // therefore arrives as an empty dictionary and is skipped by the
                               // final else branch, not by this catch.
                               campos = getAttributes(strXML, "Comprobante", attrs32, attrs33);
                            }
                        catch(Exception ex)
                        {
                            errorNumberItems++;                            
                            Globales.forBarraAvance.Avanza();
                            continue;
                        }
                        

                        // A lowercase "version" key means attrs32 matched. Only a capitalized
                        // "Version" means attrs33 matched, because getAttributes stops after any
                        // lowercase hit. For example, Version="3.3" Serie="A" Folio="12" finds no
                        // lowercase names, so the keys are Version, Serie, Folio and Fecha.
                        if (campos.ContainsKey("version"))
                        {
                            try
                            {
                                // A missing serie is stored as an empty string rather than
                                // skipping the record.
                                if (campos.ContainsKey("serie"))
                                {
                                    strSerie = campos["serie"];
                                }
                                else
                                {
                                    strSerie = "";
                                }
                            }
                                catch (Exception ex)
                            {
                                strSerie = "";
                            }
                            try
                            {
                                if (campos.ContainsKey("folio"))
                                {
                                    strFolio = campos["folio"];
                                    // The folio must parse as a number: "12" passes, while "A12"
                                    // skips the record. A missing folio is stored as empty.
                                    if (double.TryParse(strFolio, out  convert)){

                                    }
                                    else
                                    {                                        
                                        errorNumberItems++;
                                        Globales.forBarraAvance.Avanza();
                                        continue;
                                    }
                                }
                                else
                                {
                                   strFolio = "";
                                }
                            }
                            
                            catch (Exception ex)
                            {
                                strFolio = "";
                                                       
                            }
                            try
                            {
                                // Only the first 19 characters are parsed, so a value ending in
                                // T10:15:30.500 keeps only up to T10:15:30. A shorter value,
                                // another layout or a missing fecha key throws, and the record is
                                // skipped.
                                fecha = DateTime.ParseExact(campos["fecha"].Trim().Substring(0, 19), "yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
                            }
                            catch (Exception ex)
                            {
                                errorNumberItems++;
                                Globales.forBarraAvance.Avanza();
                                continue;
                            }
                        }
                        else if (campos.ContainsKey("Version"))
                        {
                            // The same rules as the lowercase branch apply here, using the
                            // capitalized attribute names.
                            try
                            {
                                if (campos.ContainsKey("Serie"))
                                {
                                    strSerie = campos["Serie"];
                                }
                                else
                                {
                                    strSerie = "";
                                }
                            }
                             catch (Exception ex)
                            {
                                strSerie = "";

                            }
                            try
                            {
                                if (campos.ContainsKey("Folio"))
                                {
                                    strFolio = campos["Folio"];
                                    if (double.TryParse(strFolio, out convert))
                                    {

                                    }
                                    else
                                    {
                                        errorNumberItems++;
                                        Globales.forBarraAvance.Avanza();
                                        continue;
                                    }
                                }
                                else
                                {
                                    strFolio = "";
                                }
                            }
                            catch (Exception ex)
                            {
                                strFolio = "";
                                
                            }
                            try
                            {
                                fecha = DateTime.ParseExact(campos["Fecha"].Trim().Substring(0, 19), "yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
                            }
                            catch (Exception ex)
                            {
                                errorNumberItems++;
                                Globales.forBarraAvance.Avanza();
                                continue;
                            }
                        }
                        else
                        {
                            // Neither version spelling was found; this includes documents whose
                            // XML could not be parsed.
                            errorNumberItems++;
                            Globales.forBarraAvance.Avanza();
                            continue;
                        }

                        // Each text value has its single quotes doubled by escapeSql. The date is
                        // written as compact year-month-day followed by 24-hour time.
                        strSql = "INSERT INTO admSecudocTmp (ciddocaldi, cserie, cfolio, cfecha) VALUES ('" + escapeSql(ciddocaldi) + "','"
                                 + escapeSql(strSerie) + "','"  
                                 + escapeSql(strFolio) + "','"                               
                                 + fecha.ToString("yyyyMMdd HH:mm:ss") + "');";
                        objSQL.EjecutaNonQuery(strSql);

                       
                        errorNumberItems++;
                        // The bar advances once per record on every path, whether the record is
                        // inserted or skipped.
                        Globales.forBarraAvance.Avanza();
                    }
                    // The indexes are built once after the load, so the inserts above do not
                    // maintain them row by row. All five statements go to the server as one batch.
                    strCancellation += "CREATE  NONCLUSTERED INDEX IIDOCALDI ON dbo.admSecudocTmp ( CIDDOCALDI ) ";
                    strCancellation += "WITH( STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY];";

                    strCancellation += "CREATE  NONCLUSTERED INDEX ISERIE ON dbo.admSecudocTmp ( CSERIE ) ";
                    strCancellation += "WITH( STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY];";

                    strCancellation += "CREATE  NONCLUSTERED INDEX IFOLIO ON dbo.admSecudocTmp ( CFOLIO ) ";
                    strCancellation += "WITH( STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY];";

                    strCancellation += "CREATE  NONCLUSTERED INDEX IFECHA ON dbo.admSecudocTmp ( CFECHA ) ";
                    strCancellation += "WITH( STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY];";

                    strCancellation += "CREATE  NONCLUSTERED INDEX ISERFOLFECH ON dbo.admSecudocTmp ( CSERIE, CFOLIO, CFECHA ) ";
                    strCancellation += "WITH( STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY];";
                    objSQL.EjecutaNonQuery(strCancellation);                    
                    // The form closes only after the index batch. An exception anywhere jumps to
                    // the outer catch, which closes it as well.
                    Globales.forBarraAvance.Close();
                }
            }
            catch (Exception ex)
            {
                Globales.gError = ex.Message;
                Globales.forBarraAvance.Close();
            }
               
        }

        private static string escapeSql(string value)
        {
            // Null is returned unchanged, and concatenating it into the statement contributes an
            // empty string.
            return value == null ? value : value.Replace("'", "''");
        }

        /// <summary>
        /// Returns the attributes of the first element whose local name matches node, ignoring
        /// case, keyed by the names as listed. Names from attrs32 win: if any is present, attrs33
        /// is not read at all. ASCII encoding turns any non-ASCII character into '?' in the values
        /// read. Reader errors are swallowed, leaving whatever was collected.
        /// </summary>
        Dictionary<string, string> getAttributes(string xml, string node, List<string> attrs32, List<string> attrs33)
        {
            Dictionary<string, string> results = new Dictionary<string, string>();
            try
            {
                using (XmlReader reader = XmlReader.Create(new MemoryStream(System.Text.Encoding.ASCII.GetBytes(xml))))
                {
                    while (reader.Read())
                    {
                        if (reader.IsStartElement() && reader.LocalName.ToLower().Equals(node.ToLower()))
                        {
                            if ((attrs32.Count > 0) || (attrs33.Count > 0))
                            {
                                foreach (var attr in attrs32)
                                {
                                    var att = reader[attr];
                                    if (att != null)
                                        results.Add(attr, att);
                                }
                                if (results.Count > 0)
                                {
                                    return results;
                                }
                                foreach (var attr in attrs33)
                                {
                                    var att = reader[attr];
                                    if (att != null)
                                        results.Add(attr, att);
                                }
                            }
                            // Only the first matching element is examined. When both lists are
                            // empty, the result is empty.
                            break;
                        }
                    }
                }
            }
            catch
            {

            }

            return results;
        }

       

        /// <summary>
        /// Opens its own connection and stores COUNT(*) of admSecudocTmp. Any failure leaves
        /// TotalActual at 0 when this is called from the constructor.
        /// </summary>
        private void getActaulTotals()
        {
            try
            {
                ManejoTablasSQL nSQLServer = new ManejoTablasSQL();
                nSQLServer.AbreConexion(Globales.gStrBDSQL);
                string strSql = "Select count (*) from  admSecudocTmp";
                nSQLServer.EjecutaQuery(strSql);
                nSQLServer.LeeRegistro();
                this.TotalActual = Convert.ToInt32(nSQLServer.LeeCampo(0));
            }
            catch (Exception ex)
            {
                
            }
        }

        /// <summary>
        /// Same as the previous count, for admSecudoc into TotalLast.
        /// </summary>
        private void getLastTotals()
        {
            try
            {
                ManejoTablasSQL nSQLServer = new ManejoTablasSQL();
                nSQLServer.AbreConexion(Globales.gStrBDSQL);
                string strSql = "Select count (*) from  admSecudoc";
                nSQLServer.EjecutaQuery(strSql);
                nSQLServer.LeeRegistro();
                this.TotalLast = Convert.ToInt32(nSQLServer.LeeCampo(0));
            }
            catch (Exception ex)
            {
                
            }
        }

        /// <summary>
        /// Drops admSecudocTmp only when the connection opens with no error text. Otherwise the
        /// table remains until the next load drops and recreates it.
        /// </summary>
        private void deleteTempralTable()
        {
            ManejoTablasSQL nSQLServer = new ManejoTablasSQL();
            string dintas = nSQLServer.AbreConexion(Globales.gStrBDSQL);

            if (String.IsNullOrWhiteSpace(dintas))
            {
                nSQLServer.EjecutaNonQuery("DROP TABLE admSecudocTmp");
            }
            

        }

    }
}
