/*
 * Binds a further int-to-int native export of AppKeyX.dll with stdcall.
 */
using System.Runtime.InteropServices;
public class AppKeyValueD
{
    [DllImport("AppKeyX.dll", EntryPoint = "zoqjpvjea", CallingConvention = CallingConvention.StdCall)]
    public static extern int Transform(int x);
}
