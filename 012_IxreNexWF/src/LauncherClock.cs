using System.Runtime.InteropServices;
using System.Security;
using System.Windows.Forms;


public class LauncherClock
{
    /// <summary>
    /// The entry point name must match the export exactly, or the first call throws
    /// EntryPointNotFoundException.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "hgnwnwbc", CallingConvention = CallingConvention.StdCall)]
    public static extern void Launch();
}
