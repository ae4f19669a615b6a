using System.Runtime.InteropServices;

public class gvhdrkuk
{
    /// <summary>
    /// If AppKeyX.dll cannot be found, DllNotFoundException is thrown at this call.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "szwhiuwa", CallingConvention = CallingConvention.StdCall)]
    public static extern void szwhiuwa(); 
}
