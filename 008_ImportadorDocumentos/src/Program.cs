/*
 * Stores four command-line arguments in Globales, then runs FormPrincipal; any startup exception
 * is shown in a message box.
 */
using System;
using System.Windows.Forms;
using Importador_Documentos;

namespace Importador_Documentos
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            #region Para licencias
            try
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                //se optienen los parametros pasados para procesar
                String[] args = System.Environment.GetCommandLineArgs();
                // args[0] is the executable path, so the values start at index 1. Fewer than four
                // values, or a non-numeric system id, throw and reach the message box.
                Globales.gGUIDDSL = args[1];
                Globales.gIdSistemaActual = Convert.ToInt32(args[2]);
                Globales.gStrBDSQL = args[3];
                Globales.gStrRutaEmpresaCodebase = args[4];

                Application.Run(new FormPrincipal());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
            #endregion
        }
    }
}
