/// <summary>
/// Binds Run to a parameterless void export of AppKeyX.dll, called with stdcall.
/// </summary>
public class AppKeyAction07
{
    [System.Runtime.InteropServices.DllImport("AppKeyX.dll", EntryPoint = "ivebcqhpr", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern void Run();
}
