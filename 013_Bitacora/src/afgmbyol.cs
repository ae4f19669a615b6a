using System.Runtime.InteropServices;

public class afgmbyol
{
    /// <summary>
    /// Takes a single int and returns one. Under stdcall the native side pops the argument.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "acldftuc", CallingConvention = CallingConvention.StdCall)]
    public static extern int acldftuc(int x); 
}
