/*
 * Binds a parameterless, void native export of AppKeyX.dll using stdcall.
 */
using System.Runtime.InteropServices;
public class AppKeyActionA
{
    [DllImport("AppKeyX.dll", EntryPoint = "qmuaumxqk", CallingConvention = CallingConvention.StdCall)]
    public static extern void Run();
}
