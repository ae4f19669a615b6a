/*
 * Declares one stdcall import from AppKeyX.dll that takes two ints and returns an int.
 */
using System.Runtime.InteropServices;

public class agyrgnjcu
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int lbshbnhuo(int x, int y);
}
