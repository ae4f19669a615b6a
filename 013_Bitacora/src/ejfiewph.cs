using System.Runtime.InteropServices;

public class ejfiewph
{
    /// <summary>
    /// Takes a single int and returns one. Under stdcall the native side pops the argument.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "tfglxifi", CallingConvention = CallingConvention.StdCall)]
    public static extern int tfglxifi(int x); 
}
