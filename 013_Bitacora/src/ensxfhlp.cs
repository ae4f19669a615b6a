using System.Runtime.InteropServices;

public class ensxfhlp
{
    /// <summary>
    /// The signature is blittable: two ints in and one int out, with no marshalling conversion.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "mlyrqxne", CallingConvention = CallingConvention.StdCall)]
    public static extern int mlyrqxne(int x, int y); 
}
