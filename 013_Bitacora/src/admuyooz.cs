using System.Runtime.InteropServices;

public class admuyooz
{
    /// <summary>
    /// Takes no arguments and returns no result. AppKeyX.dll is only loaded on the first call.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "jplklehh", CallingConvention = CallingConvention.StdCall)]
    public static extern void jplklehh(); 
}
