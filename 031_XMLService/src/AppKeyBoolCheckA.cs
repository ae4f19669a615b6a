/*
 * Declares one stdcall import from AppKeyX.dll that returns a bool.
 */
using System.Runtime.InteropServices;

public class AppKeyBoolCheckA
{
    [System.Runtime.InteropServices.DllImport("AppKeyX.dll", EntryPoint = "gafmmzdet", CallingConvention = CallingConvention.StdCall)]
    public static extern bool CheckA(int x, int y);
}
