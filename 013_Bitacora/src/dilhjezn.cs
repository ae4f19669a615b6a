using System.Runtime.InteropServices;

public class dilhjezn
{
    /// <summary>
    /// Both ints pass by value under stdcall, and the bool is marshalled from a Win32 BOOL.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "holvfzyh", CallingConvention = CallingConvention.StdCall)]
    public static extern bool holvfzyh(int x, int y); 
}
