using System.Runtime.InteropServices;

public class bgnfzils
{
    /// <summary>
    /// Takes a single int and returns one. Under stdcall the native side pops the argument.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "imntigja", CallingConvention = CallingConvention.StdCall)]
    public static extern int imntigja(int x); 
}
