using System.Runtime.InteropServices;
public class AppKeyNative07
{
    /// <summary>
    /// Takes no arguments and returns nothing, so only thrown exceptions signal failure.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint="qmuaumxqk", CallingConvention=CallingConvention.StdCall)]public static extern void Call();
}
