using System.Runtime.InteropServices;

public class eeqbjlsk
{
    /// <summary>
    /// A missing export throws EntryPointNotFoundException on the first call, not at load.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "eptvlhzs", CallingConvention = CallingConvention.StdCall)]
    public static extern int eptvlhzs(int x); 
}
