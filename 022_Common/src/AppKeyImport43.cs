/*
 * Calls one AppKeyX.dll stdcall export with two ints and returns its result as bool.
 */
using System.Runtime.InteropServices;

public class AppKeyImport43
{
    [DllImport("AppKeyX.dll", EntryPoint = "umevjmeua", CallingConvention = CallingConvention.StdCall)]
    public static extern bool Invoke(int x, int y);
}
