using System.Runtime.InteropServices;

public class bierjiom
{
    /// <summary>
    /// If AppKeyX.dll cannot be found, DllNotFoundException is thrown at this call.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "etjektzc", CallingConvention = CallingConvention.StdCall)]
    public static extern void etjektzc(); 
}
