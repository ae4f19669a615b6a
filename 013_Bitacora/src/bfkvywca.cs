using System.Runtime.InteropServices;

public class bfkvywca
{
    /// <summary>
    /// If AppKeyX.dll cannot be found, DllNotFoundException is thrown at this call.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "jzcvxmto", CallingConvention = CallingConvention.StdCall)]
    public static extern void jzcvxmto(); 
}
