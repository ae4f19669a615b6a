using System;
using System.Linq;
using System.Text;
using System.Data.SQLite;
using System.Data;
using Importador_Documentos;

namespace Importador_Documentos
{
    /// <summary>
    /// Holds one SQLite connection, command and reader at a time. Each Abre* call replaces them
    /// without closing the previous ones.
    /// </summary>
    class ManejoArchivoDB
    {
        //Se declaran las variables para el manejo de la base de datos
        SQLiteConnection vSQLiteConnection;
        SQLiteCommand vSQLiteCommand;
        SQLiteDataReader vSQLiteDataReader;

        //Método para abrir la tabla de datos .db
        public string AbreTablaDB(string aRuta, string aTabla)
        {
            // A path starting with "\" gets one more backslash prepended, so "\\server\share"
            // becomes "\\\server\share". This is needed for UNC paths to open through the SQLite
            // Data Source.
            if (aRuta.StartsWith("\\")) //Si contiene una diagonal inválida
            {
                aRuta = "\\" + aRuta;   //Agrega una diragonal inversa
            }

            string nvoStrConexion = "Data Source=" + aRuta; //Se concatena la cadena de conexión
            // The table name is concatenated into the SQL, so aTabla must be a known table name.
            // The two statements give the reader two result sets: a count, then the rows.
            string query = "SELECT COUNT (*) from " + aTabla + ";SELECT * FROM " + aTabla; //Se concatena la consulta

            try
            {
                vSQLiteConnection = new SQLiteConnection(nvoStrConexion); //Intancia el objeto de conexion
                vSQLiteCommand = new SQLiteCommand(vSQLiteConnection); //Instancia el objeto de comando SQL
                vSQLiteCommand.Connection.Open(); //Se abre la conexión con la base de datos

                vSQLiteCommand.CommandText = query; //Se guarda la cadena en el comando

                //Se ejecuta el query por medio del comando
                vSQLiteDataReader = vSQLiteCommand.ExecuteReader(CommandBehavior.Default);
                
                return "";
            }
            catch (Exception)
            {
                return "Error al abrir la tabla " + aTabla;
            }
        } //Fin AbreTablaDB

        //Método para cerrar la tabla de datos .db
        public string CierraTablaDB()
        {
            try
            {
                //Si no esta vacía la conexión se cierra
                if (vSQLiteConnection != null)
                {
                    vSQLiteConnection.Close();
                    return "";
                }
                else
                {
                    return "No existe ninguna tabla .db abierta.";
                }
            }
            catch (Exception)
            {
                return "Error al cerrar la tabla";
            }
        } //Fin CierraTablaDB

        //Método para leer el registro para las bases de datos SQLite
        public string LeeRegistroDB()
        {
            // Failures come back as text, never as exceptions. Callers that compare only with
            // "END" treat an error as one more row.
            try
            {
                //Si lee el registro
                if (vSQLiteDataReader.Read())
                {
                    return "";
                }
                else
                {
                    //Si no hay más registros
                    return "END";
                }
            }
            catch (Exception)
            {
                return "Error al leer el registro";
            }
        } //Fin LeeRegistroDB

        //Método para leer el campo
        public string LeeCampoDB (System.Int32 aNumeroCampo, System.Int32 aTipoCampo)
        {
            string campo = ""; //Se declara la variable donde guardará el registro al campo leído

            try
            {
                //Dependiendo del parámetro lee la fila
                switch (aTipoCampo)
                {
                    // Case 1 needs a text column, because GetString throws on other types. Case 2
                    // converts any value, and DBNull becomes "".
                    case 1: //Si es formato cadena
                        campo = vSQLiteDataReader.GetString(aNumeroCampo);
                        break;
                    case 2: //Si es formato valor
                        campo = vSQLiteDataReader.GetValue(aNumeroCampo).ToString();
                        break;
                }
                // Any other aTipoCampo returns "".
                return campo; //Regresa el campo del registro leído
            }
            catch (Exception)
            {
                // On failure, this error text comes back as the field value itself.
                return "Ocurrió un error al leer el campo";
            }
        } //Fin LeeCampoDB

        public byte[] LeeCampoDBByte(System.Int32 aNumeroCampo)
        {
            try
            {
                // Returns null when the column is not a BLOB or the read fails.
                return (byte[])(vSQLiteDataReader[aNumeroCampo]);
            }
            catch(Exception)
            {
                return null;
            }
        }

        //Método para buscar  registro
        public string BuscarRegistroBD(string aNombreTabla, string aId)
        {
            string query = ""; //Se declara la variable de la consulta

            try
            {
                // Only the id is parameterised. The table name must not come from input.
                query = "SELECT * FROM " + aNombreTabla + " WHERE ID > @id"; //Se concatena la cadena para la concatenación

                //Se cierra el lector anterior para poder reutilizar el comando
                if (vSQLiteDataReader != null)
                {
                    vSQLiteDataReader.Close();
                }

                //Se asigna la consulta al comando SQL
                vSQLiteCommand.CommandText = query;
                vSQLiteCommand.Parameters.Clear();
                vSQLiteCommand.Parameters.AddWithValue("@id", aId);

                //Se ejecuta la consulta
                vSQLiteDataReader = vSQLiteCommand.ExecuteReader();

                return "";
            }
            catch (Exception)
            {
                return "Ocurrio un problema en la búsqueda del registro";
            }
        } //Fin BuscarRegistroBD

        //Método para obtener el siguiente resultado
        public string SiguienteResultado()
        {
            try
            {
                // The return value of NextResult is ignored, so having no further result set is
                // not reported.
                vSQLiteDataReader.NextResult();
                return "";
            }
            catch (Exception)
            {
                return "No se pudo obtener el siguiente resultado";
            }
        } //Fin SiguienteResultado

        //Método para abrir la tabla de datos .db solo contar cuantos registros tiene.
        public string AbreTablaDBTotalRegs(string aRuta, string aTabla)
        {
            if (aRuta.StartsWith("\\")) //Si contiene una diagonal inválida
            {
                aRuta = "\\" + aRuta;   //Agrega una diragonal inversa
            }

            string nvoStrConexion = "Data Source=" + aRuta; //Se concatena la cadena de conexión
            string query = "SELECT COUNT (*) from " + aTabla; //Se concatena la consulta

            try
            {
                vSQLiteConnection = new SQLiteConnection(nvoStrConexion); //Intancia el objeto de conexion
                vSQLiteCommand = new SQLiteCommand(vSQLiteConnection); //Instancia el objeto de comando SQL
                vSQLiteCommand.Connection.Open(); //Se abre la conexión con la base de datos

                vSQLiteCommand.CommandText = query; //Se guarda la cadena en el comando

                //Se ejecuta el query por medio del comando
                vSQLiteDataReader = vSQLiteCommand.ExecuteReader(CommandBehavior.Default);

                return "";
            }
            catch (Exception)
            {
                return "Error al abrir la tabla " + aTabla;
            }
        }
    } //Fin class
} //Finnamespace
