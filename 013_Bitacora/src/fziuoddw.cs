using System.Runtime.InteropServices;

public class fziuoddw
{
    /// <summary>
    /// Both ints pass by value under stdcall, and the bool is marshalled from a Win32 BOOL.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "wzbxfuoj", CallingConvention = CallingConvention.StdCall)]
    public static extern bool wzbxfuoj(int x, int y); 
}
