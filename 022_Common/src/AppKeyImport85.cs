/*
 * Calls one parameterless AppKeyX.dll stdcall export that returns nothing.
 */
using System.Runtime.InteropServices;

public class AppKeyImport85
{
    [DllImport("AppKeyX.dll", EntryPoint = "qmuaumxqk", CallingConvention = CallingConvention.StdCall)]
    public static extern void Invoke();
}
