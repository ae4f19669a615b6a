public class nerhugrp {

    /// <summary>
    /// Both arguments pass as 32-bit signed integers using the default Winapi calling convention.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("AppKeyX.dll")]
    public static extern bool rwpxvsto(int x,int y);

}
