/*
 * Declares one stdcall import from AppKeyX.dll that maps one int to an int.
 */
using System.Runtime.InteropServices;

public class aijtxtbxh
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int ggrulbyao(int x);
}
