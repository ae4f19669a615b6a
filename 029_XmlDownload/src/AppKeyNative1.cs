/*
 * Binds an AppKeyX.dll export taking two ints and returning bool.
 */
using System.Runtime.InteropServices;

public class AppKeyNative1
{
    [DllImport("AppKeyX.dll", EntryPoint = "kdxfjkarm", CallingConvention = CallingConvention.StdCall)]
    public static extern bool Verify(int x, int y);
}
