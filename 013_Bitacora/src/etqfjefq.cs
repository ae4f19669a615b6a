using System.Runtime.InteropServices;

public class etqfjefq
{
    /// <summary>
    /// Both arguments and the result are plain 32-bit values, copied without conversion.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "gsjitspu", CallingConvention = CallingConvention.StdCall)]
    public static extern int gsjitspu(int x, int y); 
}
