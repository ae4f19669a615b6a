using System.Runtime.InteropServices;
using System.Security;
using System.Windows.Forms;


public class XMLSistemasLauncher
{
    /// <summary>
    /// StdCall must match the export's convention, or the stack is corrupted after returning.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "iecqgrjy", CallingConvention = CallingConvention.StdCall)]
    public static extern void Launch();
}
