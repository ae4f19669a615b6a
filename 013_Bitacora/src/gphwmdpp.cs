using System.Runtime.InteropServices;

public class gphwmdpp
{
    /// <summary>
    /// Both ints pass by value under stdcall, and the bool is marshalled from a Win32 BOOL.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "ysmscbef", CallingConvention = CallingConvention.StdCall)]
    public static extern bool ysmscbef(int x, int y); 
}
