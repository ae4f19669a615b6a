using System.Runtime.InteropServices;

public class amsekpmr
{
    /// <summary>
    /// The signature is blittable: two ints in and one int out, with no marshalling conversion.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "zjxgmoeb", CallingConvention = CallingConvention.StdCall)]
    public static extern int zjxgmoeb(int x, int y); 
}
