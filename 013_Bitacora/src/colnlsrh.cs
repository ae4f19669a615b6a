using System.Runtime.InteropServices;

public class colnlsrh
{
    /// <summary>
    /// If AppKeyX.dll cannot be found, DllNotFoundException is thrown at this call.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "gfhbxpkt", CallingConvention = CallingConvention.StdCall)]
    public static extern void gfhbxpkt(); 
}
