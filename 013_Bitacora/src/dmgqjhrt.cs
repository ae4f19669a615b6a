using System.Runtime.InteropServices;

public class dmgqjhrt
{
    /// <summary>
    /// Both arguments and the result are plain 32-bit values, copied without conversion.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "rnihwlte", CallingConvention = CallingConvention.StdCall)]
    public static extern int rnihwlte(int x, int y); 
}
