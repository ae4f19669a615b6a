using System.Runtime.InteropServices;

public class aqfcupan
{
    /// <summary>
    /// Both arguments and the result are plain 32-bit values, copied without conversion.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "bhjgjywy", CallingConvention = CallingConvention.StdCall)]
    public static extern int bhjgjywy(int x, int y); 
}
