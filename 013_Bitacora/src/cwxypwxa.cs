using System.Runtime.InteropServices;

public class cwxypwxa
{
    /// <summary>
    /// Takes a single int and returns one. Under stdcall the native side pops the argument.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "hdodbdao", CallingConvention = CallingConvention.StdCall)]
    public static extern int hdodbdao(int x); 
}
