/*
 * Binds another AppKeyX.dll export, two ints in, bool out, stdcall.
 */
using System.Runtime.InteropServices;

public class AppKeyNative4
{
    [DllImport("AppKeyX.dll", EntryPoint = "jcazetvny", CallingConvention = CallingConvention.StdCall)]
    public static extern bool Verify(int x, int y);
}
