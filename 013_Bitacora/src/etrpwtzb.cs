using System.Runtime.InteropServices;

public class etrpwtzb
{
    /// <summary>
    /// A native BOOL is four bytes, and any nonzero result arrives here as true.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "eryyrhua", CallingConvention = CallingConvention.StdCall)]
    public static extern bool eryyrhua(int x, int y); 
}
