using System;
using System.Runtime.InteropServices;
public class AppKeyNative13
{
    /// <summary>
    /// A native crash inside this call can end the process without a catchable exception.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint="zoqjpvjea", CallingConvention=CallingConvention.StdCall)]public static extern Int32 Call(Int32 x);
}
