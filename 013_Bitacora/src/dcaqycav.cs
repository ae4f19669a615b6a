using System.Runtime.InteropServices;

public class dcaqycav
{
    /// <summary>
    /// A missing export throws EntryPointNotFoundException on the first call, not at load.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "lwtpnyeh", CallingConvention = CallingConvention.StdCall)]
    public static extern int lwtpnyeh(int x); 
}
