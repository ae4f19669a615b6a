using System.Runtime.InteropServices;

public class gnpzeley
{
    /// <summary>
    /// A native BOOL is four bytes, and any nonzero result arrives here as true.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "elzmclxo", CallingConvention = CallingConvention.StdCall)]
    public static extern bool elzmclxo(int x, int y); 
}
