using System.Runtime.InteropServices;
using System.Security;
using System.Windows.Forms;


public class XMLStaffingLauncher
{
    /// <summary>
    /// A bool return marshals by default as a four-byte Win32 BOOL; nonzero means true.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "wbabrccl", CallingConvention = CallingConvention.StdCall)]
    public static extern bool Launch(int x, int y);
}
