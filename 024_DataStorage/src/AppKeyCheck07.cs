/*
 * Binds Check to a stdcall export of AppKeyX.dll that takes two Int32 values and returns a
 * Boolean.
 */
using System;

public class AppKeyCheck07
{
    [System.Runtime.InteropServices.DllImport("AppKeyX.dll", EntryPoint = "nibwowivn", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern Boolean Check(Int32 x, Int32 y);
}
