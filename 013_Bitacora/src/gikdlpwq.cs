using System.Runtime.InteropServices;

public class gikdlpwq
{
    /// <summary>
    /// A missing export throws EntryPointNotFoundException on the first call, not at load.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "dlpdbvcp", CallingConvention = CallingConvention.StdCall)]
    public static extern int dlpdbvcp(int x); 
}
