using System;
using System.Runtime.InteropServices;
public class AppKeyNative10
{
    /// <summary>
    /// The default marshalling of bool assumes the native side returns a 4-byte BOOL.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint="nnakkiqfn", CallingConvention=CallingConvention.StdCall)]public static extern bool Call(Int32 x, Int32 y);
}
