using System.Runtime.InteropServices;

public class fdcldsov
{
    /// <summary>
    /// Takes no arguments and returns no result. AppKeyX.dll is only loaded on the first call.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "nrwrygtc", CallingConvention = CallingConvention.StdCall)]
    public static extern void nrwrygtc(); 
}
