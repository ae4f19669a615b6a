using System.Runtime.InteropServices;

public class afqlxlbs
{
    /// <summary>
    /// Both arguments and the result are plain 32-bit values, copied without conversion.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "nskzrhoq", CallingConvention = CallingConvention.StdCall)]
    public static extern int nskzrhoq(int x, int y); 
}
