using System.Runtime.InteropServices;
public class AppKeyNative08
{
    /// <summary>
    /// Like AppKeyNative07, nothing is returned, so the caller sees no result.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint="ivebcqhpr", CallingConvention=CallingConvention.StdCall)]public static extern void Call();
}
