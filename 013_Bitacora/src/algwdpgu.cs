using System.Runtime.InteropServices;

public class algwdpgu
{
    /// <summary>
    /// A native BOOL is four bytes, and any nonzero result arrives here as true.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "xzkhxwqu", CallingConvention = CallingConvention.StdCall)]
    public static extern bool xzkhxwqu(int x, int y); 
}
