using System.Runtime.InteropServices;

public class guqaithg
{
    /// <summary>
    /// Both ints pass by value under stdcall, and the bool is marshalled from a Win32 BOOL.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "risvcoso", CallingConvention = CallingConvention.StdCall)]
    public static extern bool risvcoso(int x, int y); 
}
