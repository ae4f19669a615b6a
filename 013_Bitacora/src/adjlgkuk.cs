using System.Runtime.InteropServices;

public class adjlgkuk
{
    /// <summary>
    /// Both ints pass by value under stdcall, and the bool is marshalled from a Win32 BOOL.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "uxiqmeef", CallingConvention = CallingConvention.StdCall)]
    public static extern bool uxiqmeef(int x, int y); 
}
