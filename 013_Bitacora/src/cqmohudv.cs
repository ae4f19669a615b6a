using System.Runtime.InteropServices;

public class cqmohudv
{
    /// <summary>
    /// A native BOOL is four bytes, and any nonzero result arrives here as true.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "ogzszdqv", CallingConvention = CallingConvention.StdCall)]
    public static extern bool ogzszdqv(int x, int y); 
}
