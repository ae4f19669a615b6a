using System.Runtime.InteropServices;

public class diyjyqhu
{
    /// <summary>
    /// A native BOOL is four bytes, and any nonzero result arrives here as true.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "rfkwywrv", CallingConvention = CallingConvention.StdCall)]
    public static extern bool rfkwywrv(int x, int y); 
}
