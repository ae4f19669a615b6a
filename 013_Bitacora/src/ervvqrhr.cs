using System.Runtime.InteropServices;

public class ervvqrhr
{
    /// <summary>
    /// If AppKeyX.dll cannot be found, DllNotFoundException is thrown at this call.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "tzsjstfa", CallingConvention = CallingConvention.StdCall)]
    public static extern void tzsjstfa(); 
}
