/*
 * Declares one two-int stdcall import from AppKeyX.dll returning an int.
 */
using System.Runtime.InteropServices;

public class chewqlxqa
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int fhuzrdaxx(int x, int y);
}
