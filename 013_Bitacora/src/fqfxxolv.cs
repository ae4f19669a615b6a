using System.Runtime.InteropServices;

public class fqfxxolv
{
    /// <summary>
    /// If AppKeyX.dll cannot be found, DllNotFoundException is thrown at this call.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "zrfchbzg", CallingConvention = CallingConvention.StdCall)]
    public static extern void zrfchbzg(); 
}
