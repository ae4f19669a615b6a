using System.Runtime.InteropServices;

public class czeihhxx
{
    /// <summary>
    /// Takes no arguments and returns no result. AppKeyX.dll is only loaded on the first call.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "ajpihepf", CallingConvention = CallingConvention.StdCall)]
    public static extern void ajpihepf(); 
}
