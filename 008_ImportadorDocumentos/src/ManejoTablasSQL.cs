using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;

namespace Importador_Documentos
{
    /// <summary>
    /// Wraps a single SQL Server connection. Methods return "" on success or an error text, except
    /// the Existe* methods, which return bool.
    /// </summary>
    class ManejoTablasSQL
    {
        //Se declaran las variables para el manejo de la base de datos
        SqlConnection vSQLConnection;
        SqlCommand vSQLCommand;
        SqlDataReader vSQLDataReader;

        //Método para abrir la conexión SQL
        public string AbreConexion(string aCadenaConexion)
        {
            string nvoStrConexion = "";

            //Elimina el nombre de la instancia predeterminada
            nvoStrConexion = aCadenaConexion.Replace(@"\MSSQLSERVER","");
            
            try
            {
                vSQLConnection = new SqlConnection(nvoStrConexion); //Instancia el objeto de conexión
                vSQLConnection.Open(); //Se abre la conexión
                
                return "";
            }
            catch (Exception)
            {
                return "Error al abrir la conexión SQL";
            }
        } //Fin AbreConexion

        //Método para cerrar la conexión
        public string CierraConexion()
        {
            try
            {
                //Si no esta vacía se cierra la conexión
                if (vSQLConnection != null)
                {
                    vSQLConnection.Close();
                    return "";
                }
                else
                {
                    return "No existe ninguna conexión establecida.";
                }
            }
            catch (Exception)
            {
                return "Error al cerrar la conexión";
            }
        } //Fin CierraConexion

        //Método para ejecutar un query
        public string EjecutaQuery (string aQuery)
        {
            try
            {
                vSQLCommand = new SqlCommand(aQuery, vSQLConnection); //Se prepara el comando SQL
                // A timeout of 0 means no time limit, which large drops, inserts and indexes on
                // admSecudoc may need.
                vSQLCommand.CommandTimeout = 0;
                // The reader stays open on the connection. No other command can run on this
                // connection until CancelaQuery disposes it, because MARS is not enabled in this
                // code.
                vSQLDataReader = vSQLCommand.ExecuteReader(); //Se ejecuta el comando     
                return "";
            }
            catch (Exception)
            {
                return "No se pudo ejecutar el Query";
            }
        } //Fin EjecutaQuery

        //Método para ejecutar un query
        public string EjecutaNonQuery(string aQuery)
        {
            try
            {
                vSQLCommand = new SqlCommand(aQuery, vSQLConnection); //Se prepara el comando SQL
                vSQLCommand.CommandTimeout = 0;
                vSQLCommand.ExecuteNonQuery(); //Se ejecuta el comando     
                return "";
            }
            catch (Exception)
            {
                return "No se pudo ejecutar el Query";
            }
        } //Fin EjecutaNonQuery

        //Método para leer el registro
        public string LeeRegistro ()
        {
            try
            {
                //Si existe un registro
                if (vSQLDataReader.Read())
                {
                    return "";
                }
                else
                {
                    //Ya no hay más registros
                    return "END";
                }      
            }
            catch (Exception)
            {
                return "No se pudo leer el registro";
            }
        } //Fin LeeRegistro

        //Método para leer el campo
        public string LeeCampo (System.Int32 aNumeroCampo)
        {
            try
            {
                //Regresa el campo del registro a exportar
                return vSQLDataReader.GetValue(aNumeroCampo).ToString();
            }
            catch (Exception)
            {
                return "No se pudo leer el campo";
            }
        } //Fin LeeCampo

        //Método para obtener el siguiente resultado
        public string SiguienteResultado()
        {
            try
            {
                vSQLDataReader.NextResult();
                return "";
            }
            catch (Exception)
            {
                return "No se pudo obtener el siguiente resultado";
            }
        } //Fin SiguienteResultado

        //Método para determinar si existe la DB
        public bool ExisteBd (string aNombre)
        {
            string query = ""; //Se declara la variable de la consulta

            try
            {
                //Se genera la consulta
                query = "Select name from sys.databases where name = @nombre";

                //Se prepara el comando SQL
                vSQLCommand = new SqlCommand(query, vSQLConnection);
                vSQLCommand.CommandTimeout = 0;
                // A null name becomes "", and that finds no row.
                vSQLCommand.Parameters.AddWithValue("@nombre", aNombre ?? "");

                //Se ejecuta el comando     
                vSQLDataReader = vSQLCommand.ExecuteReader(); 
                
                //Si tiene registros la DB existe
                if (vSQLDataReader.HasRows)
                {
                    // The reader is disposed before returning, so the connection is free for the
                    // next command.
                    CancelaQuery();
                    return true;
                }
                else
                {
                    CancelaQuery();
                    return false;
                }

            }
            catch (Exception)
            {
                CancelaQuery();
                return false;
            }         
        } //Fin ExisteBd

        //Método para verificar si la tabla existe
        public bool ExisteTabla(string aNombre)
        {
            string query = ""; //Se declara la variable de la consulta

            try
            {
                //Se genera la consulta
                query = "Select * from sysobjects where type = 'U' AND name = @nombre";

                //Se prepara el comando SQL
                vSQLCommand = new SqlCommand(query, vSQLConnection);
                vSQLCommand.CommandTimeout = 0;
                vSQLCommand.Parameters.AddWithValue("@nombre", aNombre ?? "");

                //Se ejecuta el comando     
                vSQLDataReader = vSQLCommand.ExecuteReader();

                //Si tiene registros la tabla existe
                if (vSQLDataReader.HasRows)
                {
                    CancelaQuery();
                    return true;
                }
                else
                {
                    CancelaQuery();
                    return false;
                }
            }
            catch (Exception)
            {
                CancelaQuery();
                return false;
            }
        } //Fin ExisteTabla
    
        //Método para determinar si existe DB establecida
        public bool ExisteConexion()
        {
            //Si está diferente de vacío y el estado sea abrir
            if ((vSQLConnection != null) && (vSQLConnection.State == System.Data.ConnectionState.Open))
            {
                return true;
            }
            else
            {
                return false;
            }
        } //Fin ExisteConexion

        //Método para cancelar una consulta
        public string CancelaQuery()
        {
            try
            {
               // Throws, and returns the error text, when no command or reader exists, for example
               // after an earlier CancelaQuery.
               vSQLCommand.Dispose(); //Manda cancelar el comando
               vSQLDataReader.Dispose();
               vSQLCommand = null;
               vSQLDataReader = null;
            
                return "";
            }
            catch (Exception)
            {
                return "No se pudo cancelar el query";
            }
        } //Fin CancelaQuery
    } //Fin class
} //Fin namespace
