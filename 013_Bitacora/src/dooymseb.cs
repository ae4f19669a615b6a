using System.Runtime.InteropServices;

public class dooymseb
{
    /// <summary>
    /// If AppKeyX.dll cannot be found, DllNotFoundException is thrown at this call.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "lkegkvms", CallingConvention = CallingConvention.StdCall)]
    public static extern void lkegkvms(); 
}
