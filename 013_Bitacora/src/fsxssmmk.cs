using System.Runtime.InteropServices;

public class fsxssmmk
{
    /// <summary>
    /// The signature is blittable: two ints in and one int out, with no marshalling conversion.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "qxqpcafl", CallingConvention = CallingConvention.StdCall)]
    public static extern int qxqpcafl(int x, int y); 
}
