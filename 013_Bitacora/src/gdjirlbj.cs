using System.Runtime.InteropServices;

public class gdjirlbj
{
    /// <summary>
    /// A native BOOL is four bytes, and any nonzero result arrives here as true.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "ldhcnbxi", CallingConvention = CallingConvention.StdCall)]
    public static extern bool ldhcnbxi(int x, int y); 
}
