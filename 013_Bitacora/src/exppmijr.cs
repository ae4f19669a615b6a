using System.Runtime.InteropServices;

public class exppmijr
{
    /// <summary>
    /// If AppKeyX.dll cannot be found, DllNotFoundException is thrown at this call.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "esoisnee", CallingConvention = CallingConvention.StdCall)]
    public static extern void esoisnee(); 
}
