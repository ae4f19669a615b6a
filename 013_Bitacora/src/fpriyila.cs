using System.Runtime.InteropServices;

public class fpriyila
{
    /// <summary>
    /// Takes no arguments and returns no result. AppKeyX.dll is only loaded on the first call.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "zdyemxqu", CallingConvention = CallingConvention.StdCall)]
    public static extern void zdyemxqu(); 
}
