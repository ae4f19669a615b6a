using System;
using System.Runtime.InteropServices;
public class AppKeyNative01
{
    /// <summary>
    /// Calls fail with EntryPointNotFoundException if this exported name differs in AppKeyX.dll.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint="oxlrripkr", CallingConvention=CallingConvention.StdCall)]public static extern Int32 Call(Int32 x);
}
