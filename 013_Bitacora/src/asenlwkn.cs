using System.Runtime.InteropServices;

public class asenlwkn
{
    /// <summary>
    /// If AppKeyX.dll cannot be found, DllNotFoundException is thrown at this call.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "xjymlyup", CallingConvention = CallingConvention.StdCall)]
    public static extern void xjymlyup(); 
}
