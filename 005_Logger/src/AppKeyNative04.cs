using System;
using System.Runtime.InteropServices;
public class AppKeyNative04
{
    /// <summary>
    /// The argument order must match the native signature, because both are Int32.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint="jolkbckks", CallingConvention=CallingConvention.StdCall)]public static extern bool Call(Int32 x, Int32 y);
}
