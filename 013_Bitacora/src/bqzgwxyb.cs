using System.Runtime.InteropServices;

public class bqzgwxyb
{
    /// <summary>
    /// A native BOOL is four bytes, and any nonzero result arrives here as true.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "ltzgnzgh", CallingConvention = CallingConvention.StdCall)]
    public static extern bool ltzgnzgh(int x, int y); 
}
