using System;
using System.Runtime.InteropServices;
public class AppKeyNative11
{
    /// <summary>
    /// Swapping x and y compiles without error, since both are Int32.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint="bwejmberr", CallingConvention=CallingConvention.StdCall)]public static extern bool Call(Int32 x, Int32 y);
}
