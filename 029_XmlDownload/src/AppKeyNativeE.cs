/*
 * Exposes Query, which calls a stdcall export of AppKeyX.dll with two integers and returns an
 * integer.
 */
using System.Runtime.InteropServices;

public class AppKeyNativeE
{
    [DllImport("AppKeyX.dll", EntryPoint = "oqozicakc", CallingConvention = CallingConvention.StdCall)]
    public static extern int Query(int x, int y);
}
