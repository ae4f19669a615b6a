using System.Runtime.InteropServices;

public class dwzavpza
{
    /// <summary>
    /// Takes no arguments and returns no result. AppKeyX.dll is only loaded on the first call.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "cvzuxiym", CallingConvention = CallingConvention.StdCall)]
    public static extern void cvzuxiym(); 
}
