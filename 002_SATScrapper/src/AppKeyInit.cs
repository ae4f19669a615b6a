/*
 * Exposes a parameterless stdcall export of AppKeyX.dll as a static method returning nothing.
 */
using System.Runtime.InteropServices;

public class AppKeyInit
{
    [DllImport("AppKeyX.dll", EntryPoint = "hgnwnwbc", CallingConvention = CallingConvention.StdCall)]
    public static extern void Invoke();
}
