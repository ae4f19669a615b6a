public class qsbglkyc {

    /// <summary>
    /// A missing export throws EntryPointNotFoundException at call time, not at startup.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("AppKeyX.dll")]
    public static extern bool fczsjwgs(int x, int y);

}
