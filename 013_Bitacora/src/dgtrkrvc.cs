using System.Runtime.InteropServices;

public class dgtrkrvc
{
    /// <summary>
    /// If AppKeyX.dll cannot be found, DllNotFoundException is thrown at this call.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "dtociwym", CallingConvention = CallingConvention.StdCall)]
    public static extern void dtociwym(); 
}
