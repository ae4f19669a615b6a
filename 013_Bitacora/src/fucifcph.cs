using System.Runtime.InteropServices;

public class fucifcph
{
    /// <summary>
    /// Takes a single int and returns one. Under stdcall the native side pops the argument.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "sjisrweg", CallingConvention = CallingConvention.StdCall)]
    public static extern int sjisrweg(int x); 
}
