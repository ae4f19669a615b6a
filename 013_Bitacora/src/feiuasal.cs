using System.Runtime.InteropServices;

public class feiuasal
{
    /// <summary>
    /// Both arguments and the result are plain 32-bit values, copied without conversion.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "maihrrcm", CallingConvention = CallingConvention.StdCall)]
    public static extern int maihrrcm(int x, int y); 
}
