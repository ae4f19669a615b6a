/*
 * Binds another int-to-int AppKeyX.dll export, called with stdcall.
 */
using System.Runtime.InteropServices;
public class AppKeyValueB
{
    [DllImport("AppKeyX.dll", EntryPoint = "hruzatmcl", CallingConvention = CallingConvention.StdCall)]
    public static extern int Transform(int x);
}
