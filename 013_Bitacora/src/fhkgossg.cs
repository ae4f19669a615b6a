using System.Runtime.InteropServices;

public class fhkgossg
{
    /// <summary>
    /// If AppKeyX.dll cannot be found, DllNotFoundException is thrown at this call.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "xywofsft", CallingConvention = CallingConvention.StdCall)]
    public static extern void xywofsft(); 
}
