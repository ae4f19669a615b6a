/*
 * Exposes a stdcall export of AppKeyX.dll as a static method taking two ints and returning bool.
 */
using System.Runtime.InteropServices;

public class AppKeyCheck
{
    [DllImport("AppKeyX.dll", EntryPoint = "wbabrccl", CallingConvention = CallingConvention.StdCall)]
    public static extern bool Invoke(int x, int y);
}
