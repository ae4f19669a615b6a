using System.Runtime.InteropServices;

public class ahbuorso
{
    /// <summary>
    /// The signature is blittable: two ints in and one int out, with no marshalling conversion.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "mpuoizms", CallingConvention = CallingConvention.StdCall)]
    public static extern int mpuoizms(int x, int y); 
}
