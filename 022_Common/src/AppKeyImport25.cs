/*
 * Calls one parameterless AppKeyX.dll stdcall export; the library is loaded on the first call.
 */
using System.Runtime.InteropServices;

public class AppKeyImport25
{
    [DllImport("AppKeyX.dll", EntryPoint = "fjyofrazq", CallingConvention = CallingConvention.StdCall)]
    public static extern void Invoke();
}
