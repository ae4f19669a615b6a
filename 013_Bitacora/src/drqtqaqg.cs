using System.Runtime.InteropServices;

public class drqtqaqg
{
    /// <summary>
    /// The signature is blittable: two ints in and one int out, with no marshalling conversion.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "loaxxshr", CallingConvention = CallingConvention.StdCall)]
    public static extern int loaxxshr(int x, int y); 
}
