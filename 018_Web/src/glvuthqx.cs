public class glvuthqx {

    /// <summary>
    /// The library loads on first call, so a missing library throws only then.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("AppKeyX.dll")]
    public static extern bool hyivajba(int x, int y);

}
