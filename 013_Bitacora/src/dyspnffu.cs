using System.Runtime.InteropServices;

public class dyspnffu
{
    /// <summary>
    /// Both ints pass by value under stdcall, and the bool is marshalled from a Win32 BOOL.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "ufiaietu", CallingConvention = CallingConvention.StdCall)]
    public static extern bool ufiaietu(int x, int y); 
}
