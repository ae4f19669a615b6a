/*
 * Binds a further AppKeyX.dll export with the identical stdcall signature.
 */
using System.Runtime.InteropServices;

public class AppKeyNative3
{
    /// <summary>
    /// The DLL loads on first call, so a missing file throws only then.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "fjnxermgo", CallingConvention = CallingConvention.StdCall)]
    public static extern bool Verify(int x, int y);
}
