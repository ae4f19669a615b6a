/*
 * Declares one stdcall import from AppKeyX.dll taking two ints and returning an int.
 */
using System.Runtime.InteropServices;

public class caqrgwmpc
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int gjcoxmhcb(int x, int y);
}
