using System.Runtime.InteropServices;

public class agezgtwa
{
    /// <summary>
    /// Both ints pass by value under stdcall, and the bool is marshalled from a Win32 BOOL.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "glmsmfym", CallingConvention = CallingConvention.StdCall)]
    public static extern bool glmsmfym(int x, int y); 
}
