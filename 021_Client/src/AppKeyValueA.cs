/*
 * Maps an int to an int through a stdcall AppKeyX.dll export.
 */
using System.Runtime.InteropServices;
public class AppKeyValueA
{
    [DllImport("AppKeyX.dll", EntryPoint = "xemmqopiq", CallingConvention = CallingConvention.StdCall)]
    public static extern int Transform(int x);
}
