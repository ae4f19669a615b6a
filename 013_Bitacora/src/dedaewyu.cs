using System.Runtime.InteropServices;

public class dedaewyu
{
    /// <summary>
    /// A missing export throws EntryPointNotFoundException on the first call, not at load.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "snrpmzls", CallingConvention = CallingConvention.StdCall)]
    public static extern int snrpmzls(int x); 
}
