using System.Runtime.InteropServices;

public class aeomxewl
{
    /// <summary>
    /// If AppKeyX.dll cannot be found, DllNotFoundException is thrown at this call.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "ujsvfnhk", CallingConvention = CallingConvention.StdCall)]
    public static extern void ujsvfnhk(); 
}
