/*
 * Binds a further two-int, bool-returning AppKeyX.dll export using stdcall.
 */
using System.Runtime.InteropServices;
public class AppKeyPairCheckC
{
    [DllImport("AppKeyX.dll", EntryPoint = "yfiodcbkz", CallingConvention = CallingConvention.StdCall)]
    public static extern bool CheckPair(int x, int y);
}
