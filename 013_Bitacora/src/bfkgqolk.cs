using System.Runtime.InteropServices;

public class bfkgqolk
{
    /// <summary>
    /// Both ints pass by value under stdcall, and the bool is marshalled from a Win32 BOOL.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "mjtrsugp", CallingConvention = CallingConvention.StdCall)]
    public static extern bool mjtrsugp(int x, int y); 
}
