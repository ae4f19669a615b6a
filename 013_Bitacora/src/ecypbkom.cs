using System.Runtime.InteropServices;

public class ecypbkom
{
    /// <summary>
    /// Both ints pass by value under stdcall, and the bool is marshalled from a Win32 BOOL.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "wuopovbi", CallingConvention = CallingConvention.StdCall)]
    public static extern bool wuopovbi(int x, int y); 
}
