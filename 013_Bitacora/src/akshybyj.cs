using System.Runtime.InteropServices;

public class akshybyj
{
    /// <summary>
    /// Takes no arguments and returns no result. AppKeyX.dll is only loaded on the first call.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "glehbrqx", CallingConvention = CallingConvention.StdCall)]
    public static extern void glehbrqx(); 
}
