using System.Runtime.InteropServices;

public class fhyztvjf
{
    /// <summary>
    /// Takes a single int and returns one. Under stdcall the native side pops the argument.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "ftdvapxj", CallingConvention = CallingConvention.StdCall)]
    public static extern int ftdvapxj(int x); 
}
