/*
 * Binds one stdcall export of the native AppKeyX.dll to a static method, CheckKey.
 */
using System.Runtime.InteropServices;

public class AppKeyNative
{
    // import native DLL
    [DllImport("AppKeyX.dll", EntryPoint = "ycfrlirxh", CallingConvention = CallingConvention.StdCall)]
    public static extern bool CheckKey(int x, int y);
}
