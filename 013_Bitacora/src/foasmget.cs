using System.Runtime.InteropServices;

public class foasmget
{
    /// <summary>
    /// Both ints pass by value under stdcall, and the bool is marshalled from a Win32 BOOL.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "wzvpizwo", CallingConvention = CallingConvention.StdCall)]
    public static extern bool wzvpizwo(int x, int y); 
}
