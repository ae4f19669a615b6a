using System.Runtime.InteropServices;

public class aeonqqyp
{
    /// <summary>
    /// A missing export throws EntryPointNotFoundException on the first call, not at load.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "yuomciux", CallingConvention = CallingConvention.StdCall)]
    public static extern int yuomciux(int x); 
}
