using System;
using System.Runtime.InteropServices;
public class AppKeyNative09
{
    /// <summary>
    /// The exported name is case-sensitive and must match the DLL exactly.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint="dadjpqgpa", CallingConvention=CallingConvention.StdCall)]public static extern Int32 Call(Int32 x);
}
