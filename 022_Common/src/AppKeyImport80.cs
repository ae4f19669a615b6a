/*
 * Passes two ints to an AppKeyX.dll stdcall export and returns the int it produces.
 */
using System.Runtime.InteropServices;

public class AppKeyImport80
{
    [DllImport("AppKeyX.dll", EntryPoint = "wgxqblccg", CallingConvention = CallingConvention.StdCall)]
    public static extern int Invoke(int x, int y);
}
