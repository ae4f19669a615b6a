/*
 * Exposes Check, which calls a stdcall export of AppKeyX.dll with two integers and returns a bool.
 */
using System.Runtime.InteropServices;

public class AppKeyNativeA
{
    [DllImport("AppKeyX.dll", EntryPoint = "blxzzfvoe", CallingConvention = CallingConvention.StdCall)]
    public static extern bool Check(int x, int y);
}
