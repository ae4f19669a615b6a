/*
 * Binds another AppKeyX.dll export with the same two-int, bool signature.
 */
using System.Runtime.InteropServices;

public class AppKeyNative2
{
    [DllImport("AppKeyX.dll", EntryPoint = "deihzxykg", CallingConvention = CallingConvention.StdCall)]
    public static extern bool Verify(int x, int y);
}
