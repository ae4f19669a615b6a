/*
 * Declares one stdcall import from AppKeyX.dll taking a single int and returning an int.
 */
using System.Runtime.InteropServices;

public class bmmibyune
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int klwsjprpb(int x);
}
