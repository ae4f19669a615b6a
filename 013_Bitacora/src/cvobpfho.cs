using System.Runtime.InteropServices;

public class cvobpfho
{
    /// <summary>
    /// A native BOOL is four bytes, and any nonzero result arrives here as true.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "yifzmgtb", CallingConvention = CallingConvention.StdCall)]
    public static extern bool yifzmgtb(int x, int y); 
}
