using System;
using System.Data.Odbc;
using System.Data;
using System.Windows.Forms;
using Importador_Documentos;

namespace Importador_Documentos
{
    /// <summary>
    /// ODBC access to FoxPro DBF folders through the Visual FoxPro driver. The same
    /// single-connection, text-error rules apply as in ManejoArchivoDB.
    /// </summary>
    class ManejoArchivoDBF
    {
        //Se declaran las variables para el manejo de la base de datos DBF
        OdbcConnection vOdbcConnection;
        OdbcCommand vOdbcCommand;
        OdbcDataReader vOdbcDataReader;

        //Método para abrir la tabla del .dbf
        public string AbreTablaDBF(string aStrQuery, string aRuta, string aTabla)
        {
            //Cadena de conexión para el manejo de odbc en dbf visual fox
            string nvoStrConexion = "Driver={Microsoft Visual FoxPro Driver};SourceType=DBF;SourceDB=" + aRuta + ";";

            string query = aStrQuery; //Se asigna la cadena para query de Odbc
           
            try
            {
                vOdbcConnection = new OdbcConnection(nvoStrConexion); //Se abre la conexion para el manejo de odbc en dbf visual fox
                vOdbcConnection.Open(); //Se abre la conexión
                vOdbcCommand = new OdbcCommand(query, vOdbcConnection); //Se prepara el comando SQL en la variable del comando
                vOdbcDataReader = vOdbcCommand.ExecuteReader(); //Se ejecuta el comando SQL

                return "";
            }
            catch (Exception)
            {
                return "Error al abrir la tabla " + aTabla;
            }
        } //Fin AbreTablaDBF

        //Método para cerrar la tabla de datos .dbf
        public string CierraTablaDBF()
        {
            try
            {
                if (vOdbcConnection != null)
                {
                    vOdbcConnection.Close();
                    return "";
                }
                else
                {
                    return "No existe ninguna tabla .dbf abierta.";
                }
            }
            catch (Exception)
            {
                return "Error al cerrar la tabla";
            }
        } //Fin CierraTablaDBF

        //Método para Leer registro
        public string LeeRegistroDBF ()
        {
           
            try
            {
                //Se lee el registro
                if (vOdbcDataReader.Read())
                {
                    return "";
                }
                else
                {
                    return "END"; //Si no hay más registros
                }
            }
            catch (Exception)
            {
                return "Error al leer el registro";
            }
        } //Fin LeeRegistroDBF

        //Método para leer el campo del .dbf
        public string LeeCampoDBF(System.Int32 aNumeroCampo)
        {
            try
            {
                //Regresa el campo al cual se le hizo referencia 
                return vOdbcDataReader.GetValue(aNumeroCampo).ToString();
            }
            catch (Exception)
            {
                return "Error al leer el campo";
            }
        } //Fin LeeCampoDBf

        //Método para buscar un registro en el .dbf
        public string BuscarRegistroDBF(string aNombreTabla, string aId)
        {
            string query = ""; //Se declara la variable de la consulta

            try
            {
                // aId is concatenated unquoted. It must be numeric text, or the statement fails
                // and returns the error text.
                query = "SELECT * FROM " + aNombreTabla + " WHERE ID > " + aId; //Se concatena la cadena para la concatenación

                //Se asigna la consulta al comando
                vOdbcCommand.CommandText = query;

                //Se ejecuta la consulta
                vOdbcDataReader = vOdbcCommand.ExecuteReader();
                

                return "";
            }
            catch (Exception)
            {
                return "Error al buscar el registro";
            }
        } //Fin BuscarRegistroDBF

        //Método para obtener el siguiente resultado
        public string SiguienteResultado()
        {
            try
            {
                vOdbcDataReader.NextResult();
                return "";
            }
            catch (Exception)
            {
                return "No se pudo obtener el siguiente resultado";
            }
        } //Fin SiguienteResultado
        
        //Método para cancelar una consulta
        public string CancelaQuery ()
        {
            try
            {
                // Close must come before disposing the command. Call this only after a successful
                // query, or the null reader makes it return the error text.
                vOdbcDataReader.Close();
                vOdbcDataReader.Dispose();
                vOdbcCommand.Dispose();
                return "";
            }
            catch
            {
                return "No se pudo cancelar el query";
            }
        } //Fin CancelaQuery

        //Método para ejecutar una consulta
        public string EjecutaQuery (string aStrQuery)
        {
            try
            {
                vOdbcCommand = new OdbcCommand(aStrQuery, vOdbcConnection);
                vOdbcDataReader = vOdbcCommand.ExecuteReader();
                // Writes the row state to the debug output on every call.
                System.Diagnostics.Debug.WriteLine(vOdbcDataReader.HasRows.ToString());
                return "";
            }
            catch (Exception)
            {
                return "Error al ejecuta el query";
            }
        } //Fin EjecutaQuery
    } //Fin class
} //Fin namespace
