using System.Runtime.InteropServices;

public class eccebppu
{
    /// <summary>
    /// A native BOOL is four bytes, and any nonzero result arrives here as true.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "hjslejeb", CallingConvention = CallingConvention.StdCall)]
    public static extern bool hjslejeb(int x, int y); 
}
