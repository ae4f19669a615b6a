using System;
using System.Runtime.InteropServices;
public class AppKeyNative05
{
    /// <summary>
    /// AppKeyX.dll is loaded at first call; if it is absent, DllNotFoundException is thrown.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint="xemmqopiq", CallingConvention=CallingConvention.StdCall)]public static extern Int32 Call(Int32 x);
}
