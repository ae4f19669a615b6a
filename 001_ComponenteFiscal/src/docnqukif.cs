/*
 * Declares one stdcall import from AppKeyX.dll taking two ints and returning an int.
 */
using System.Runtime.InteropServices;

public class docnqukif
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int hypbrkyrd(int x, int y);
}
