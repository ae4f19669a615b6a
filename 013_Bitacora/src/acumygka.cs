using System.Runtime.InteropServices;

public class acumygka
{
    /// <summary>
    /// A native BOOL is four bytes, and any nonzero result arrives here as true.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "txnolizw", CallingConvention = CallingConvention.StdCall)]
    public static extern bool txnolizw(int x, int y); 
}
