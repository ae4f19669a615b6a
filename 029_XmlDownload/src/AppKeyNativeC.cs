/*
 * Exposes Check, which calls another stdcall export of AppKeyX.dll with two integers and returns a
 * bool.
 */
using System.Runtime.InteropServices;

public class AppKeyNativeC
{
    [DllImport("AppKeyX.dll", EntryPoint = "eyqxiakxo", CallingConvention = CallingConvention.StdCall)]
    public static extern bool Check(int x, int y);
}
