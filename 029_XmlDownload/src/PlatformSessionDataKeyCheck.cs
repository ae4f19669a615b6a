/*
 * Binds one stdcall export of AppKeyX.dll as the static Check method, which takes two ints and
 * returns a bool.
 */
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

public class PlatformSessionDataKeyCheck
{
    [DllImport("AppKeyX.dll", EntryPoint = "jvyfcxpuc", CallingConvention = CallingConvention.StdCall)]
    public static extern bool Check(int x, int y);
}
