public class cynxmvjt {

    /// <summary>
    /// Entry point must be exported as exactly this method name; a rename breaks the lookup.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("AppKeyX.dll")]
    public static extern bool qfcmxltq(int x,int y);

}
