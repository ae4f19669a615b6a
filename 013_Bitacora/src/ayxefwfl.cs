using System.Runtime.InteropServices;

public class ayxefwfl
{
    /// <summary>
    /// A missing export throws EntryPointNotFoundException on the first call, not at load.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "ibyrhvku", CallingConvention = CallingConvention.StdCall)]
    public static extern int ibyrhvku(int x); 
}
