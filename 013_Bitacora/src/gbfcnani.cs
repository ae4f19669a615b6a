using System.Runtime.InteropServices;

public class gbfcnani
{
    /// <summary>
    /// If AppKeyX.dll cannot be found, DllNotFoundException is thrown at this call.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "bncnddog", CallingConvention = CallingConvention.StdCall)]
    public static extern void bncnddog(); 
}
