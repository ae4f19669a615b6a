using System.Runtime.InteropServices;

public class bimbpzja
{
    /// <summary>
    /// A missing export throws EntryPointNotFoundException on the first call, not at load.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "klkbovdn", CallingConvention = CallingConvention.StdCall)]
    public static extern int klkbovdn(int x); 
}
