using System.Runtime.InteropServices;

public class gdaiumjl
{
    /// <summary>
    /// If AppKeyX.dll cannot be found, DllNotFoundException is thrown at this call.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "zxfccyln", CallingConvention = CallingConvention.StdCall)]
    public static extern void zxfccyln(); 
}
