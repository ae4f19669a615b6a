/*
 * Declares a parameterless native routine in AppKeyX.dll, called via stdcall, returning nothing.
 */
using System.Runtime.InteropServices;

public class AppKeyRoutine
{
    [DllImport("AppKeyX.dll", EntryPoint="bunvpyxug", CallingConvention=CallingConvention.StdCall)]
    public static extern void Run();
}
