/*
 * Calls one AppKeyX.dll stdcall export through a static Invoke that takes and returns an int.
 */
using System.Runtime.InteropServices;

public class AppKeyImport16
{
    [DllImport("AppKeyX.dll", EntryPoint = "ycevuwuzx", CallingConvention = CallingConvention.StdCall)]
    public static extern int Invoke(int x);
}
