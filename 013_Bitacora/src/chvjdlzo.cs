using System.Runtime.InteropServices;

public class chvjdlzo
{
    /// <summary>
    /// Takes a single int and returns one. Under stdcall the native side pops the argument.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "glwevefv", CallingConvention = CallingConvention.StdCall)]
    public static extern int glwevefv(int x); 
}
