using System.Runtime.InteropServices;

public class eywaghsh
{
    /// <summary>
    /// A native BOOL is four bytes, and any nonzero result arrives here as true.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "sfqdgwpu", CallingConvention = CallingConvention.StdCall)]
    public static extern bool sfqdgwpu(int x, int y); 
}
