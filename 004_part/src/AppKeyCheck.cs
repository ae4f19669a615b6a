/*
 * Exposes a native two-integer check from AppKeyX.dll, returning a four-byte BOOL marshaled as
 * bool.
 */
using System.Runtime.InteropServices;

public class AppKeyCheck
{
    [DllImport("AppKeyX.dll", EntryPoint="nzugypwka", CallingConvention=CallingConvention.StdCall)]
    public static extern bool Check(int x, int y);
}
