using System.Runtime.InteropServices;

public class gclhaupp
{
    /// <summary>
    /// Takes no arguments and returns no result. AppKeyX.dll is only loaded on the first call.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "duqddgbt", CallingConvention = CallingConvention.StdCall)]
    public static extern void duqddgbt(); 
}
