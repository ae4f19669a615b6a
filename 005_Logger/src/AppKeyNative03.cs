using System;
using System.Runtime.InteropServices;
public class AppKeyNative03
{
    /// <summary>
    /// A bool return is marshalled as a 4-byte Win32 BOOL by default; nonzero means true.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint="ukdzlwcgw", CallingConvention=CallingConvention.StdCall)]public static extern bool Call(Int32 x, Int32 y);
}
