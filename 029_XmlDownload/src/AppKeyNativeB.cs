/*
 * Exposes Check, which calls a different stdcall export of AppKeyX.dll with two integers and
 * returns a bool.
 */
using System.Runtime.InteropServices;

public class AppKeyNativeB
{
    [DllImport("AppKeyX.dll", EntryPoint = "cgovgnrut", CallingConvention = CallingConvention.StdCall)]
    public static extern bool Check(int x, int y);
}
