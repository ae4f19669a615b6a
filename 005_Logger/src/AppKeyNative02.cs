using System;
using System.Runtime.InteropServices;
public class AppKeyNative02
{
    /// <summary>
    /// StdCall must match the export, or the stack is unbalanced after each call.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint="wgxqblccg", CallingConvention=CallingConvention.StdCall)]public static extern Int32 Call(Int32 x, Int32 y);
}
