using System.Runtime.InteropServices;

public class czuvtmhd
{
    /// <summary>
    /// Both ints pass by value under stdcall, and the bool is marshalled from a Win32 BOOL.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "txnbulqi", CallingConvention = CallingConvention.StdCall)]
    public static extern bool txnbulqi(int x, int y); 
}
