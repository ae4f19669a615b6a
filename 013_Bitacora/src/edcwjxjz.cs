using System.Runtime.InteropServices;

public class edcwjxjz
{
    /// <summary>
    /// Both arguments and the result are plain 32-bit values, copied without conversion.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "allfwtpc", CallingConvention = CallingConvention.StdCall)]
    public static extern int allfwtpc(int x, int y); 
}
