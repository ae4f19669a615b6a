using System.Runtime.InteropServices;

public class edxggdvo
{
    /// <summary>
    /// A missing export throws EntryPointNotFoundException on the first call, not at load.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "gpyxuibn", CallingConvention = CallingConvention.StdCall)]
    public static extern int gpyxuibn(int x); 
}
