public class igzuvjxz {

    /// <summary>
    /// The result is marshalled as a 4-byte Win32 BOOL, and any nonzero value reads as true.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("AppKeyX.dll")]
    public static extern bool ymrtcppv(int x, int y);

}
