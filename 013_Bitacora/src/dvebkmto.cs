using System.Runtime.InteropServices;

public class dvebkmto
{
    /// <summary>
    /// Both arguments and the result are plain 32-bit values, copied without conversion.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "mesmemyk", CallingConvention = CallingConvention.StdCall)]
    public static extern int mesmemyk(int x, int y); 
}
