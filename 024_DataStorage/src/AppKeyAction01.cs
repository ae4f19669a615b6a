/// <summary>
/// Binds Run to a parameterless void export of AppKeyX.dll, called with stdcall.
/// </summary>
public class AppKeyAction01
{
    [System.Runtime.InteropServices.DllImport("AppKeyX.dll", EntryPoint = "cljskhqci", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern void Run();
}
