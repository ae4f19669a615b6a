using System.Runtime.InteropServices;

public class fkdlvdyg
{
    /// <summary>
    /// A native BOOL is four bytes, and any nonzero result arrives here as true.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "efyddyip", CallingConvention = CallingConvention.StdCall)]
    public static extern bool efyddyip(int x, int y); 
}
