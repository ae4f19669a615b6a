using System.Runtime.InteropServices;

public class fvngkpoz
{
    /// <summary>
    /// A native BOOL is four bytes, and any nonzero result arrives here as true.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "dihefelz", CallingConvention = CallingConvention.StdCall)]
    public static extern bool dihefelz(int x, int y); 
}
