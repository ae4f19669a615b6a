/*
 * Exposes one native function from AppKeyX.dll that maps two integers to an integer.
 */
using System.Runtime.InteropServices;

public class AppKeyNative
{
    /// <summary>
    /// The entry point name must match the DLL export exactly.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "djagtpnku", CallingConvention = CallingConvention.StdCall)]
    public static extern int Compute(int x, int y);
}
