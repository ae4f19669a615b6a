/*
 * Binds another parameterless, void AppKeyX.dll export, also called with stdcall.
 */
using System.Runtime.InteropServices;
public class AppKeyActionB
{
    [DllImport("AppKeyX.dll", EntryPoint = "ivebcqhpr", CallingConvention = CallingConvention.StdCall)]
    public static extern void Run();
}
