/*
 * Calls into AppKeyX.dll by entry point name, so a missing export throws
 * EntryPointNotFoundException when Check is called.
 */
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

public class SessionKeyCheck
{
    [DllImport("AppKeyX.dll", EntryPoint = "gbflcbrzi", CallingConvention = CallingConvention.StdCall)]
    public static extern bool Check(int x, int y);
}
