using System.Runtime.InteropServices;

public class ctluylri
{
    /// <summary>
    /// A missing export throws EntryPointNotFoundException on the first call, not at load.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "ahdafbqh", CallingConvention = CallingConvention.StdCall)]
    public static extern int ahdafbqh(int x); 
}
