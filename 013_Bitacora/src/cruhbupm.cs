using System.Runtime.InteropServices;

public class cruhbupm
{
    /// <summary>
    /// Both ints pass by value under stdcall, and the bool is marshalled from a Win32 BOOL.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "bwmmpnaa", CallingConvention = CallingConvention.StdCall)]
    public static extern bool bwmmpnaa(int x, int y); 
}
