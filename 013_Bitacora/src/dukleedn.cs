using System.Runtime.InteropServices;

public class dukleedn
{
    /// <summary>
    /// Takes a single int and returns one. Under stdcall the native side pops the argument.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "mvufbmcd", CallingConvention = CallingConvention.StdCall)]
    public static extern int mvufbmcd(int x); 
}
