using System.Runtime.InteropServices;

public class ghzrxhmt
{
    /// <summary>
    /// Both arguments and the result are plain 32-bit values, copied without conversion.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "zlmhbgit", CallingConvention = CallingConvention.StdCall)]
    public static extern int zlmhbgit(int x, int y); 
}
