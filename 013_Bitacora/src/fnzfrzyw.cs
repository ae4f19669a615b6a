using System.Runtime.InteropServices;

public class fnzfrzyw
{
    /// <summary>
    /// A missing export throws EntryPointNotFoundException on the first call, not at load.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "yreuqbrg", CallingConvention = CallingConvention.StdCall)]
    public static extern int yreuqbrg(int x); 
}
