/*
 * Starts the program on an STA thread with visual styles and runs Form1 as the main window until
 * it closes.
 */
using System;
using System.Windows.Forms;

namespace ServicesPackSyvaTec
{
    internal static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());
        }
    }
}
