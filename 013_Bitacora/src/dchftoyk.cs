using System.Runtime.InteropServices;

public class dchftoyk
{
    /// <summary>
    /// Takes a single int and returns one. Under stdcall the native side pops the argument.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "hegbfwms", CallingConvention = CallingConvention.StdCall)]
    public static extern int hegbfwms(int x); 
}
