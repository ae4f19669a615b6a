using System.Runtime.InteropServices;

public class anelgkrc
{
    /// <summary>
    /// A native BOOL is four bytes, and any nonzero result arrives here as true.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "nnoonccj", CallingConvention = CallingConvention.StdCall)]
    public static extern bool nnoonccj(int x, int y); 
}
