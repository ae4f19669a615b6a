/*
 * Declares one two-int, bool-returning stdcall import from AppKeyX.dll.
 */
using System.Runtime.InteropServices;

public class ekcsdksna
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool fryoetvwu(int x, int y);
}
