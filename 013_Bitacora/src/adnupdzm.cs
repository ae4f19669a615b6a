using System.Runtime.InteropServices;

public class adnupdzm
{
    /// <summary>
    /// A native BOOL is four bytes, and any nonzero result arrives here as true.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "emmahpol", CallingConvention = CallingConvention.StdCall)]
    public static extern bool emmahpol(int x, int y); 
}
