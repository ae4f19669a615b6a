using System.Runtime.InteropServices;
using System.Security;
using System.Windows.Forms;


public class XMLPolicheckLauncher
{
    /// <summary>
    /// The library loads on first call, so a missing AppKeyX.dll throws DllNotFoundException only
    /// then.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "dnwgwaeq", CallingConvention = CallingConvention.StdCall)]
    public static extern void Launch();
}
