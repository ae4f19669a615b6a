using System.Runtime.InteropServices;

public class extltqnu
{
    /// <summary>
    /// Both ints pass by value under stdcall, and the bool is marshalled from a Win32 BOOL.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "ncifqcjk", CallingConvention = CallingConvention.StdCall)]
    public static extern bool ncifqcjk(int x, int y); 
}
