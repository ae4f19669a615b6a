/*
 * Binds Transform to a stdcall export of AppKeyX.dll that maps one Int32 to another Int32.
 */
using System;

public class AppKeyUnary02
{
    [System.Runtime.InteropServices.DllImport("AppKeyX.dll", EntryPoint = "iwhuxvmyb", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern Int32 Transform(Int32 x);
}
