using System.Runtime.InteropServices;

public class ffquiman
{
    /// <summary>
    /// Both ints pass by value under stdcall, and the bool is marshalled from a Win32 BOOL.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "mdkanpuv", CallingConvention = CallingConvention.StdCall)]
    public static extern bool mdkanpuv(int x, int y); 
}
