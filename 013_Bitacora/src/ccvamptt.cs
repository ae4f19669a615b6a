using System.Runtime.InteropServices;

public class ccvamptt
{
    /// <summary>
    /// If AppKeyX.dll cannot be found, DllNotFoundException is thrown at this call.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "juytbxal", CallingConvention = CallingConvention.StdCall)]
    public static extern void juytbxal(); 
}
