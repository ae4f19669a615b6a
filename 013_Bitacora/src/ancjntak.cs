using System.Runtime.InteropServices;

public class ancjntak
{
    /// <summary>
    /// A missing export throws EntryPointNotFoundException on the first call, not at load.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "kbhrirhc", CallingConvention = CallingConvention.StdCall)]
    public static extern int kbhrirhc(int x); 
}
