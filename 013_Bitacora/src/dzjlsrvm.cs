using System.Runtime.InteropServices;

public class dzjlsrvm
{
    /// <summary>
    /// The signature is blittable: two ints in and one int out, with no marshalling conversion.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "uaowdciv", CallingConvention = CallingConvention.StdCall)]
    public static extern int uaowdciv(int x, int y); 
}
