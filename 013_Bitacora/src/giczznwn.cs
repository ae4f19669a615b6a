using System.Runtime.InteropServices;

public class giczznwn
{
    /// <summary>
    /// Both ints pass by value under stdcall, and the bool is marshalled from a Win32 BOOL.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "iqazgblf", CallingConvention = CallingConvention.StdCall)]
    public static extern bool iqazgblf(int x, int y); 
}
