/// <summary>
/// Exposes the StdCall export zoqjpvjea of AppKeyX.dll as static Evaluate, taking and returning an
/// int.
/// </summary>
public class AppKeyNative
{
    [System.Runtime.InteropServices.DllImport("AppKeyX.dll", EntryPoint = "zoqjpvjea", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern int Evaluate(int x);
}
