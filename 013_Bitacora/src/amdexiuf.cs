using System.Runtime.InteropServices;

public class amdexiuf
{
    /// <summary>
    /// Both ints pass by value under stdcall, and the bool is marshalled from a Win32 BOOL.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "zyqchggi", CallingConvention = CallingConvention.StdCall)]
    public static extern bool zyqchggi(int x, int y); 
}
