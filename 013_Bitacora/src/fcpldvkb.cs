using System.Runtime.InteropServices;

public class fcpldvkb
{
    /// <summary>
    /// If AppKeyX.dll cannot be found, DllNotFoundException is thrown at this call.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "iecqgrjy", CallingConvention = CallingConvention.StdCall)]
    public static extern void iecqgrjy(); 
}
