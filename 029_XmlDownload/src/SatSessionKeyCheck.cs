/*
 * Declares Check as a P/Invoke wrapper, so the DLL is loaded and the export is resolved on the
 * first call.
 */
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

public class SatSessionKeyCheck
{
    [DllImport("AppKeyX.dll", EntryPoint = "srqmvzqsb", CallingConvention = CallingConvention.StdCall)]
    public static extern bool Check(int x, int y);
}
