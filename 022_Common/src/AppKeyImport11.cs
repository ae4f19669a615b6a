/*
 * Calls one AppKeyX.dll stdcall export with two ints and returns its int result.
 */
using System.Runtime.InteropServices;

public class AppKeyImport11
{
    [DllImport("AppKeyX.dll", EntryPoint = "uxgdfaqls", CallingConvention = CallingConvention.StdCall)]
    public static extern int Invoke(int x, int y);
}
