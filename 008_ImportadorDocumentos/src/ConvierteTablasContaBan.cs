/*
 * Rebuilds the SQL Server table admFoliosDigitales from the DBF table MGW10045.dbf, entirely
 * inside the constructor. It drops and recreates the table, then runs a two-statement DBF query:
 * the first result is a row count and the second holds the rows. Each row goes in through a
 * literal INSERT statement. Progress goes to the BackgroundWorker as the total count first and
 * then as the running count. After loading, it gives every row a new GUID and builds the indexes;
 * any failure not handled per row sets Globales.gError, is logged and cancels the worker.
 */
using System;
using System.ComponentModel;

namespace Importador_Documentos
{
    /// <summary>
    /// Has nothing besides the column constants and the constructor, so creating an instance
    /// performs the whole conversion.
    /// </summary>
    class ConvierteTablasContaBan
    {
        /// <summary>
        /// Column index of the count in the first result set of the DBF query.
        /// </summary>
        const int k_NumRegistros_Query = 0;

        /// <summary>
        /// Column indexes into the second SELECT, following its order from cserie (0) to ciddocaldi
        /// (21); reordering that SELECT means changing these too.
        /// </summary>
        const int k_CampoSerie_FolDig = 0;
        const int k_CampoFolio_FolDig = 1;
        const int k_CampoSerieRec_FolDig = 2;
        const int k_CampoFolioRec_FolDig = 3;
        const int k_CampoFechaEmi_FolDig = 4;
        const int k_CampoHoraEmi_FolDig = 5;
        const int k_CampoRfc_FolDig = 6;
        const int k_CampoEjerPol_FolDig = 7;
        const int k_CampoPerPol_FolDig = 8;
        const int k_CampoTipoPol_FolDig = 9;
        const int k_CampoNumPol_FolDig = 10;
        const int k_CampoIdDocto_FolDig = 11;
        const int k_CampoDesConcBa_FolDig = 12;
        const int k_CampoIdDocdeBa_FolDig = 13;
        const int k_CampoFolioBan_FolDig = 14;
        const int k_CampoCodConcBa_FolDig = 15;
        const int k_CampoNumCtaBan_FolDig = 16;
        const int k_CampoAliasBdct_FolDig = 17;
        const int k_CampoEstado_FolDig = 18;
        const int k_CampoPagadoBan_FolDig = 19;
        const int k_CampoUuid_FolDig = 20;
        const int k_CampoCiddocaldi_FolDig = 21;

        /// <summary>
        /// Blocks until every row is handled, reports after each row and calls CancelAsync on
        /// failure, so the worker passed in is expected to allow both.
        /// </summary>
        public ConvierteTablasContaBan(BackgroundWorker aWorkerConverContaBan)
        {
            ManejoArchivoDBF manejoArchivoDBF = new ManejoArchivoDBF();
            ManejoTablasSQL manejoTablasSQL = new ManejoTablasSQL();

            string strQuery = "";
            string strCommandSQL = "";
            string strCommandInsert = "";
            string strFechaEmi = "";
            DateTime MyDateTime;

            // Counts rows handled, including those skipped for a bad date, so on a full run the
            // last report equals the total sent first.
            int numRegistrosProcesados = 0;

            try
            {
                // The connection opened here serves every EjecutaNonQuery call in the rest of the
                // constructor.
                Globales.gError = manejoTablasSQL.AbreConexion(Globales.gStrBDSQL);
                // Dropping first makes each run start from an empty table instead of adding to an
                // earlier load.
                manejoTablasSQL.EjecutaNonQuery("DROP TABLE admFoliosDigitales");

                //Creamos Tabla  MGW10045.dbf (foliosdigitales en DSL)
                strCommandSQL = "CREATE TABLE [dbo].[admFoliosDigitales](";
                // CIDFOLDIG is an identity column, so rows get ids 1, 2, 3 and so on in insertion
                // order; the DBF supplies no value for it.
                strCommandSQL += "[CIDFOLDIG] [int] NOT NULL IDENTITY(1,1),";
                strCommandSQL += "[CIDDOCTO] [int] NOT NULL CONSTRAINT [DF_MGW10045_CIDDOCTO] DEFAULT ((0)),";
                strCommandSQL += "[CIDDOCALDI] [int] NOT NULL CONSTRAINT [DF_MGW10045_CIDDOCALDI] DEFAULT ((0)),";
                strCommandSQL += "[CSERIE] [varchar](10) COLLATE Modern_Spanish_CI_AS NOT NULL CONSTRAINT [DF_MGW10045_CSERIE] DEFAULT (''),";
                strCommandSQL += "[CFOLIO] [float] NOT NULL CONSTRAINT [DF_MGW10045_CFOLIO] DEFAULT ((0.00)),";
                strCommandSQL += "[CESTADO] [int] NOT NULL CONSTRAINT [DF_MGW10045_CESTADO] DEFAULT ((0)),";
                strCommandSQL += "[CFECHAEMI] [datetime] NOT NULL CONSTRAINT [DF_MGW10045_CFECHAEMI] DEFAULT ('18991230'),";
                strCommandSQL += "[CHORAEMI] [varchar](8) COLLATE Modern_Spanish_CI_AS NOT NULL CONSTRAINT [DF_MGW10045_CHORAEMI] DEFAULT (''),";
                strCommandSQL += "[CSERIEREC] [varchar](25) COLLATE Modern_Spanish_CI_AS NOT NULL CONSTRAINT [DF_MGW10045_CSERIEREC] DEFAULT (''),";
                strCommandSQL += "[CFOLIOREC] [float] NOT NULL CONSTRAINT [DF_MGW10045_CFOLIOREC] DEFAULT ((0)),";
                strCommandSQL += "[CRFC] [varchar](20) COLLATE Modern_Spanish_CI_AS NOT NULL CONSTRAINT [DF_MGW10045_CRFC] DEFAULT (''),";
                strCommandSQL += "[CPERPOL] [int] NOT NULL CONSTRAINT [DF_MGW10045_CPERPOL] DEFAULT ((0)),";
                strCommandSQL += "[CTIPOPOL] [int] NOT NULL CONSTRAINT [DF_MGW10045_CTIPOPOL] DEFAULT ((0)),";
                strCommandSQL += "[CNUMPOL] [int] NOT NULL CONSTRAINT [DF_MGW10045_CNUMPOL] DEFAULT ((0)),";
                strCommandSQL += "[CEJERPOL] [int] NOT NULL CONSTRAINT [DF_MGW10045_CEJERPOL] DEFAULT ((0)),";
                strCommandSQL += "[CDESCONCBA] [varchar](100) COLLATE Modern_Spanish_CI_AS NOT NULL CONSTRAINT [DF_MGW10045_CDESCONCBA] DEFAULT (''),";
                strCommandSQL += "[CIDDOCDEBA] [int] NOT NULL CONSTRAINT [DF_MGW10045_CIDDOCDEBA] DEFAULT ((0)),";
                strCommandSQL += "[CCODCONCBA] [varchar](30) COLLATE Modern_Spanish_CI_AS NOT NULL CONSTRAINT [DF_MGW10045_CCODCONCBA] DEFAULT (''),";
                strCommandSQL += "[CNUMCTABAN] [varchar](30) COLLATE Modern_Spanish_CI_AS NOT NULL CONSTRAINT [DF_MGW10045_CNUMCTABAN] DEFAULT (''),";
                strCommandSQL += "[CFOLIOBAN] [varchar](20) COLLATE Modern_Spanish_CI_AS NOT NULL CONSTRAINT [DF_MGW10045_CFOLIOBAN] DEFAULT (''),";
                strCommandSQL += "[CALIASBDCT] [varchar](50) COLLATE Modern_Spanish_CI_AS NOT NULL CONSTRAINT [DF_MGW10045_CALIASBDCT] DEFAULT (''),";
                strCommandSQL += "[CPAGADOBAN] [int] NOT NULL CONSTRAINT [DF_MGW10045_CPAGADOBAN] DEFAULT ((0)),";
                strCommandSQL += "[CUUID][varchar](40) COLLATE Modern_Spanish_CI_AS NOT NULL CONSTRAINT [DF_MGW10045_CUUID] DEFAULT (''),";
                // CIDDOCTODSL is not in the INSERT; it keeps '' until the UPDATE after loading
                // fills it with NEWID().
                strCommandSQL += "[CIDDOCTODSL][VARCHAR](40) COLLATE Modern_Spanish_CI_AS NOT NULL CONSTRAINT [DF_MGW10045_CIDDOCDSL] DEFAULT (''))  ON [PRIMARY];";

                // Sent in the same batch as the CREATE, giving the new table its clustered primary
                // key on CIDFOLDIG.
                strCommandSQL += "ALTER TABLE dbo.admFoliosDigitales ADD CONSTRAINT PK_admFoliosDigitales PRIMARY KEY CLUSTERED (CIDFOLDIG ) ";
                strCommandSQL += "WITH( STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY];";

                manejoTablasSQL.EjecutaNonQuery(strCommandSQL);

                //Rellenamos Tabla
                strQuery += "Select count(*) from MGW10045.dbf where cestado > 1 and cestrad <> 1; ";
                // Both statements share the filter cestado > 1 and cestrad <> 1, so the count
                // matches the rows read below.
                strQuery += "Select cserie, cfolio, cserierec, cfoliorec, cfechaemi, choraemi, crfc, ";
                strQuery += "cejerpol, cperpol, ctipopol, cnumpol, ciddocto, cdesconcba, ciddocdeba, cfolioban, ccodconcba, cnumctaban, caliasbdct, cestado, cpagadoban, ";
                strQuery += "cuuid, ciddocaldi from MGW10045.dbf  where cestado > 1 and cestrad <> 1";

                // A non-empty gError after this call sends the code to the else branch, which
                // cancels without loading.
                Globales.gError = manejoArchivoDBF.AbreTablaDBF(strQuery, Globales.gStrRutaEmpresaCodebase, "MGW10045.dbf");

                // Reads the single record of the first result set, the count.
                manejoArchivoDBF.LeeRegistroDBF();

                // The total goes through ReportProgress's percentage argument, so on this first
                // call the handler receives a count, not a percentage.
                if (Globales.gError == "")
                {
                    //El valor del numero de datos a procesar.
                    aWorkerConverContaBan.ReportProgress(Convert.ToInt32(manejoArchivoDBF.LeeCampoDBF(k_NumRegistros_Query)));

                    // Moves to the second result set, the actual rows; LeeRegistroDBF returns
                    // "END" once they run out.
                    manejoArchivoDBF.SiguienteResultado();
                    while (manejoArchivoDBF.LeeRegistroDBF() != "END")
                    {
                        try
                        {
                            //Preparamos la cadena de fecha, se necesita formatearla
                            strFechaEmi = "";
                            strFechaEmi = manejoArchivoDBF.LeeCampoDBF(k_CampoFechaEmi_FolDig);
                            // Worked example: "15/03/2021 12:00:00 a.m." loses its spaces to
                            // "15/03/202112:00:00a.m.", then its dots to "15/03/202112:00:00am",
                            // then the midnight text to "15/03/2021", which ParseExact accepts.
                            // The removals must run in this order for the midnight text to match.
                            strFechaEmi = strFechaEmi.Replace(" ", "");
                            strFechaEmi = strFechaEmi.Replace(".", "");
                            // Any other time text, such as an afternoon time, stays in the string
                            // and makes ParseExact throw.
                            strFechaEmi = strFechaEmi.Replace("12:00:00am", "");
                            MyDateTime = DateTime.ParseExact(strFechaEmi, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                        }
                        catch (Exception)
                        {
                            AdministracionArchivos.EscribirBitácora(Globales.gRutaBitacora, "\r\nError al intentar parsear la fecha: " + strFechaEmi + ".");
                            // The bad row is still counted and reported, then skipped without an
                            // INSERT.
                            numRegistrosProcesados++;
                            aWorkerConverContaBan.ReportProgress(numRegistrosProcesados);
                            continue;
                        }

                        // Every value, numeric ones included, is written as a quoted literal; text
                        // fields are trimmed and single quotes doubled so they stay inside their
                        // literal.
                        strCommandInsert = "";
                        strCommandInsert += "INSERT INTO admFoliosDigitales (cserie, cfolio, cserierec, cfoliorec, cfechaemi, choraemi, crfc, cejerpol, cperpol, ";
                        strCommandInsert += "ctipopol, cnumpol, ciddocto, cdesconcba, ciddocdeba, cfolioban, ccodconcba, cnumctaban, caliasbdct, cestado, ciddocaldi, cpagadoban, cuuid) VALUES (";

                        strCommandInsert += "'" + manejoArchivoDBF.LeeCampoDBF(k_CampoSerie_FolDig).Trim().Replace("'", "''") + "','" + Convert.ToDouble(manejoArchivoDBF.LeeCampoDBF(k_CampoFolio_FolDig)).ToString() + "',";
                        strCommandInsert += "'" + manejoArchivoDBF.LeeCampoDBF(k_CampoSerieRec_FolDig).Trim().Replace("'", "''") + "','" + Convert.ToDouble(manejoArchivoDBF.LeeCampoDBF(k_CampoFolioRec_FolDig)).ToString() + "',";
                        // The date is written as yyyyMMdd HH:mm:ss, e.g. 20210315 00:00:00. The
                        // time is always midnight because only the date was parsed; the hour is
                        // kept separately in CHORAEMI.
                        strCommandInsert += "'" + MyDateTime.ToString("yyyyMMdd HH:mm:ss") + "','" + manejoArchivoDBF.LeeCampoDBF(k_CampoHoraEmi_FolDig).Trim().Replace("'", "''") + "',";
                        strCommandInsert += "'" + manejoArchivoDBF.LeeCampoDBF(k_CampoRfc_FolDig).Trim().Replace("'", "''") + "','" + Convert.ToInt32(manejoArchivoDBF.LeeCampoDBF(k_CampoEjerPol_FolDig)).ToString() + "',";
                        strCommandInsert += "'" + Convert.ToInt32(manejoArchivoDBF.LeeCampoDBF(k_CampoPerPol_FolDig)).ToString() + "','" + Convert.ToInt32(manejoArchivoDBF.LeeCampoDBF(k_CampoTipoPol_FolDig)).ToString() + "',";
                        strCommandInsert += "'" + Convert.ToInt32(manejoArchivoDBF.LeeCampoDBF(k_CampoNumPol_FolDig)).ToString() + "','" + Convert.ToInt32(manejoArchivoDBF.LeeCampoDBF(k_CampoIdDocto_FolDig)).ToString() + "',";
                        strCommandInsert += "'" + manejoArchivoDBF.LeeCampoDBF(k_CampoDesConcBa_FolDig).Trim().Replace("'", "''") + "','" + Convert.ToInt32(manejoArchivoDBF.LeeCampoDBF(k_CampoIdDocdeBa_FolDig)).ToString() + "',";
                        strCommandInsert += "'" + manejoArchivoDBF.LeeCampoDBF(k_CampoFolioBan_FolDig).Trim().Replace("'", "''") + "','" + manejoArchivoDBF.LeeCampoDBF(k_CampoCodConcBa_FolDig).Trim().Replace("'", "''") + "',";
                        strCommandInsert += "'" + manejoArchivoDBF.LeeCampoDBF(k_CampoNumCtaBan_FolDig).Trim().Replace("'", "''") + "','" + manejoArchivoDBF.LeeCampoDBF(k_CampoAliasBdct_FolDig).Trim().Replace("'", "''") + "',";
                        // Here ciddocaldi comes before cpagadoban to match the INSERT column list,
                        // which differs from the SELECT order.
                        strCommandInsert += "'" + Convert.ToInt32(manejoArchivoDBF.LeeCampoDBF(k_CampoEstado_FolDig)).ToString() + "','" + Convert.ToInt32(manejoArchivoDBF.LeeCampoDBF(k_CampoCiddocaldi_FolDig)).ToString() + "',";
                        strCommandInsert += "'" + Convert.ToInt32(manejoArchivoDBF.LeeCampoDBF(k_CampoPagadoBan_FolDig)).ToString() + "','" + manejoArchivoDBF.LeeCampoDBF(k_CampoUuid_FolDig).Trim().Replace("'", "''") + "');";

                        // Each row is sent as its own statement, one call per row.
                        manejoTablasSQL.EjecutaNonQuery(strCommandInsert);

                        numRegistrosProcesados++;

                        aWorkerConverContaBan.ReportProgress(numRegistrosProcesados);
                    }

                    // Runs only after all rows are in: the UPDATE gives each row its own NEWID()
                    // value, and the indexes are built once over the loaded data instead of being
                    // maintained by every INSERT.
                    strCommandSQL = "";

                    //Creamos Indices para la tabla 10045
                    strCommandSQL = "UPDATE [dbo].[admFoliosDigitales] SET CIDDOCTODSL = NEWID();";

                    strCommandSQL += "CREATE  NONCLUSTERED INDEX IESTADO ON dbo.admFoliosDigitales ( CESTADO ) ";
                    strCommandSQL += "WITH( STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY];";

                    strCommandSQL += "CREATE  NONCLUSTERED INDEX ISERIE ON dbo.admFoliosDigitales ( CSERIE ) ";
                    strCommandSQL += "WITH( STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY];";

                    strCommandSQL += "CREATE  NONCLUSTERED INDEX IFOLIO ON dbo.admFoliosDigitales ( CFOLIO ) ";
                    strCommandSQL += "WITH( STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY];";

                    strCommandSQL += "CREATE  NONCLUSTERED INDEX ISERIEREC ON dbo.admFoliosDigitales ( CSERIEREC ) ";
                    strCommandSQL += "WITH( STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY];";

                    strCommandSQL += "CREATE  NONCLUSTERED INDEX IFOLIOREC ON dbo.admFoliosDigitales ( CFOLIOREC ) ";
                    strCommandSQL += "WITH( STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY];";

                    strCommandSQL += "CREATE  NONCLUSTERED INDEX IFECH ON dbo.admFoliosDigitales (CFECHAEMI) ";
                    strCommandSQL += "WITH( STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY];";

                    strCommandSQL += "CREATE  NONCLUSTERED INDEX IHOR ON dbo.admFoliosDigitales (CHORAEMI) ";
                    strCommandSQL += "WITH( STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY];";

                    // Besides the single-column indexes, two composite ones cover series, folio
                    // and issue date, one for the issuing pair and one for the receiving pair.
                    strCommandSQL += "CREATE  NONCLUSTERED INDEX ISERFOLFECH ON dbo.admFoliosDigitales (CSERIE,CFOLIO, CFECHAEMI) ";
                    strCommandSQL += "WITH( STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY];";

                    strCommandSQL += "CREATE  NONCLUSTERED INDEX ISERFOLFECHREC ON dbo.admFoliosDigitales (CSERIEREC,CFOLIOREC, CFECHAEMI) ";
                    strCommandSQL += "WITH( STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY];";

                    strCommandSQL += "CREATE  NONCLUSTERED INDEX IDOCALDI ON dbo.admFoliosDigitales (CIDDOCALDI) ";
                    strCommandSQL += "WITH( STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY];";

                    manejoTablasSQL.EjecutaNonQuery(strCommandSQL);
                }
                else
                {
                    // The DBF open failed: the table stays created but empty, without the GUID
                    // update or indexes.
                    aWorkerConverContaBan.CancelAsync();
                }
            }
            catch (Exception ex)
            {
                // Errors from SQL commands or value conversions land here; gError gets a fixed
                // summary while the log gets the full exception text.
                Globales.gError = "Error al escribir las tablas en SQL";

                AdministracionArchivos.EscribirBitácora(Globales.gRutaBitacora, ex.ToString());

                aWorkerConverContaBan.CancelAsync();
            }
        }
    }
}
