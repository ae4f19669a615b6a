using System.Runtime.InteropServices;

public class aphawvfk
{
    /// <summary>
    /// Takes a single int and returns one. Under stdcall the native side pops the argument.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "uycgugmh", CallingConvention = CallingConvention.StdCall)]
    public static extern int uycgugmh(int x); 
}
