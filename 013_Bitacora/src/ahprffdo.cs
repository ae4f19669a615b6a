using System.Runtime.InteropServices;

public class ahprffdo
{
    /// <summary>
    /// Both arguments and the result are plain 32-bit values, copied without conversion.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "ynuvdveo", CallingConvention = CallingConvention.StdCall)]
    public static extern int ynuvdveo(int x, int y); 
}
