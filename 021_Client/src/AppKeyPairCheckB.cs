/*
 * Binds a stdcall AppKeyX.dll export that tests two ints and returns bool.
 */
using System.Runtime.InteropServices;
public class AppKeyPairCheckB
{
    [DllImport("AppKeyX.dll", EntryPoint = "qwekimelp", CallingConvention = CallingConvention.StdCall)]
    public static extern bool CheckPair(int x, int y);
}
