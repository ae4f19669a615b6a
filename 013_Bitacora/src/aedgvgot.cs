using System.Runtime.InteropServices;

public class aedgvgot
{
    /// <summary>
    /// Takes a single int and returns one. Under stdcall the native side pops the argument.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "twkivhjf", CallingConvention = CallingConvention.StdCall)]
    public static extern int twkivhjf(int x); 
}
