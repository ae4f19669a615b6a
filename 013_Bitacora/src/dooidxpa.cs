using System.Runtime.InteropServices;

public class dooidxpa
{
    /// <summary>
    /// Both ints pass by value under stdcall, and the bool is marshalled from a Win32 BOOL.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "qasmabrx", CallingConvention = CallingConvention.StdCall)]
    public static extern bool qasmabrx(int x, int y); 
}
