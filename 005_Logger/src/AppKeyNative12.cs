using System;
using System.Runtime.InteropServices;
public class AppKeyNative12
{
    /// <summary>
    /// Each call crosses into native code, so avoid calling it in tight loops.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint="dhwslxdtv", CallingConvention=CallingConvention.StdCall)]public static extern bool Call(Int32 x, Int32 y);
}
