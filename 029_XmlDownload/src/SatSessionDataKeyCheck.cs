/*
 * Maps another AppKeyX.dll export to the static Check method, and its bool result is marshaled as
 * a four-byte Win32 BOOL by default.
 */
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

public class SatSessionDataKeyCheck
{
    [DllImport("AppKeyX.dll", EntryPoint = "uoabxlduu", CallingConvention = CallingConvention.StdCall)]
    public static extern bool Check(int x, int y);
}
