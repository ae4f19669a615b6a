using System.Runtime.InteropServices;

public class ddoolzkt
{
    /// <summary>
    /// A native BOOL is four bytes, and any nonzero result arrives here as true.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "peydcqok", CallingConvention = CallingConvention.StdCall)]
    public static extern bool peydcqok(int x, int y); 
}
