using System.Runtime.InteropServices;

public class atvlndud
{
    /// <summary>
    /// Both ints pass by value under stdcall, and the bool is marshalled from a Win32 BOOL.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "btnbupaa", CallingConvention = CallingConvention.StdCall)]
    public static extern bool btnbupaa(int x, int y); 
}
