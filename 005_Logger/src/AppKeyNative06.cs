using System;
using System.Runtime.InteropServices;
public class AppKeyNative06
{
    /// <summary>
    /// Int32 is always 32 bits, matching a native int on both x86 and x64.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint="hruzatmcl", CallingConvention=CallingConvention.StdCall)]public static extern Int32 Call(Int32 x);
}
