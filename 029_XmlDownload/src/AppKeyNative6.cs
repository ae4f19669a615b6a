/*
 * Binds a final AppKeyX.dll export with the same two-int, bool signature.
 */
using System.Runtime.InteropServices;

public class AppKeyNative6
{
    [DllImport("AppKeyX.dll", EntryPoint = "fneehnfwz", CallingConvention = CallingConvention.StdCall)]
    public static extern bool Verify(int x, int y);
}
