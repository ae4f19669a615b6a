using System.Runtime.InteropServices;

public class eeevnglp
{
    /// <summary>
    /// Takes a single int and returns one. Under stdcall the native side pops the argument.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "qlncsmjn", CallingConvention = CallingConvention.StdCall)]
    public static extern int qlncsmjn(int x); 
}
