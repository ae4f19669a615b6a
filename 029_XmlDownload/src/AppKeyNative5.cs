/*
 * Binds one more AppKeyX.dll export sharing the same Verify signature.
 */
using System.Runtime.InteropServices;

public class AppKeyNative5
{
    [DllImport("AppKeyX.dll", EntryPoint = "ofaikxtjx", CallingConvention = CallingConvention.StdCall)]
    public static extern bool Verify(int x, int y);
}
