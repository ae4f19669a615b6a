using System.Runtime.InteropServices;

public class cphdspvc
{
    /// <summary>
    /// Both arguments and the result are plain 32-bit values, copied without conversion.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "wttocgzj", CallingConvention = CallingConvention.StdCall)]
    public static extern int wttocgzj(int x, int y); 
}
