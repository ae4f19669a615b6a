/*
 * Declares a stdcall import from AppKeyX.dll that returns an int.
 */
using System.Runtime.InteropServices;

public class AppKeyIntQuery
{
    [System.Runtime.InteropServices.DllImport("AppKeyX.dll", EntryPoint = "gytzbblij", CallingConvention = CallingConvention.StdCall)]
    public static extern int Query(int x, int y);
}
