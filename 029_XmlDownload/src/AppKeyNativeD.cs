/*
 * Exposes Check, which calls a further stdcall export of AppKeyX.dll with two integers and returns
 * a bool.
 */
using System.Runtime.InteropServices;

public class AppKeyNativeD
{
    [DllImport("AppKeyX.dll", EntryPoint = "mdxxqavuc", CallingConvention = CallingConvention.StdCall)]
    public static extern bool Check(int x, int y);
}
