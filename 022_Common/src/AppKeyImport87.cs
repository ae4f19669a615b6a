/*
 * Calls one parameterless AppKeyX.dll stdcall export; the library is loaded on the first call.
 */
using System.Runtime.InteropServices;

public class AppKeyImport87
{
    [DllImport("AppKeyX.dll", EntryPoint = "ivebcqhpr", CallingConvention = CallingConvention.StdCall)]
    public static extern void Invoke();
}
