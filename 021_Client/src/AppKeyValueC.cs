/*
 * Passes an int to a stdcall AppKeyX.dll export and returns its int.
 */
using System.Runtime.InteropServices;
public class AppKeyValueC
{
    [DllImport("AppKeyX.dll", EntryPoint = "dadjpqgpa", CallingConvention = CallingConvention.StdCall)]
    public static extern int Transform(int x);
}
