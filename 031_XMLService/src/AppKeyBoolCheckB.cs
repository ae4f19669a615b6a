/*
 * Declares a second stdcall import from AppKeyX.dll that returns a bool.
 */
using System.Runtime.InteropServices;

public class AppKeyBoolCheckB
{
    /// <summary>
    /// The DLL loads on first call, so a missing export only throws then.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("AppKeyX.dll", EntryPoint = "vstvgbaog", CallingConvention = CallingConvention.StdCall)]
    public static extern bool CheckB(int x, int y);
}
