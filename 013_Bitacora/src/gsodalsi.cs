using System.Runtime.InteropServices;

public class gsodalsi
{
    /// <summary>
    /// A native BOOL is four bytes, and any nonzero result arrives here as true.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "luufstdv", CallingConvention = CallingConvention.StdCall)]
    public static extern bool luufstdv(int x, int y); 
}
