using System.Runtime.InteropServices;

public class dsymqohq
{
    /// <summary>
    /// A native BOOL is four bytes, and any nonzero result arrives here as true.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "ichrojhh", CallingConvention = CallingConvention.StdCall)]
    public static extern bool ichrojhh(int x, int y); 
}
