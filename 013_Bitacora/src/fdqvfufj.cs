using System.Runtime.InteropServices;

public class fdqvfufj
{
    /// <summary>
    /// The signature is blittable: two ints in and one int out, with no marshalling conversion.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "gdidvrmg", CallingConvention = CallingConvention.StdCall)]
    public static extern int gdidvrmg(int x, int y); 
}
