using System.Runtime.InteropServices;

public class crrikfrl
{
    /// <summary>
    /// The signature is blittable: two ints in and one int out, with no marshalling conversion.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "kyevouxg", CallingConvention = CallingConvention.StdCall)]
    public static extern int kyevouxg(int x, int y); 
}
