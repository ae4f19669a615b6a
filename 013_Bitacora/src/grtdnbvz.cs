using System.Runtime.InteropServices;

public class grtdnbvz
{
    /// <summary>
    /// Takes a single int and returns one. Under stdcall the native side pops the argument.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "tgqnvpns", CallingConvention = CallingConvention.StdCall)]
    public static extern int tgqnvpns(int x); 
}
