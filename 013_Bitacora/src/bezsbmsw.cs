using System.Runtime.InteropServices;

public class bezsbmsw
{
    /// <summary>
    /// The signature is blittable: two ints in and one int out, with no marshalling conversion.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "vttrcans", CallingConvention = CallingConvention.StdCall)]
    public static extern int vttrcans(int x, int y); 
}
