using System.Runtime.InteropServices;

public class bdypukcv
{
    /// <summary>
    /// A native BOOL is four bytes, and any nonzero result arrives here as true.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "vgpfojdp", CallingConvention = CallingConvention.StdCall)]
    public static extern bool vgpfojdp(int x, int y); 
}
