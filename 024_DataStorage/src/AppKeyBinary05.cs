/*
 * Binds Compute to a stdcall export of AppKeyX.dll that takes two Int32 values and returns one.
 */
using System;

public class AppKeyBinary05
{
    [System.Runtime.InteropServices.DllImport("AppKeyX.dll", EntryPoint = "dtnbmjnvf", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern Int32 Compute(Int32 x, Int32 y);
}
