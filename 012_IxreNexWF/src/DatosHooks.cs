// Moved here from Datos.cs: its hook classes that no other built file declares, so that one copy of
// each is built. What stays in Datos.cs repeats classes built from other files; it stays out of the build.
public class agkeodog
{
    /// <summary>
    /// Both arguments cross as 32-bit signed integers. StdCall must match the export's calling
    /// convention, or the stack is left unbalanced.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern bool edwvcjzw(int x, int y);
}
public class atbtucdf
{
    [System.Runtime.InteropServices.DllImport("AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern bool tnknmfik(int x, int y);
}
public class cmtpqkfv
{
    [System.Runtime.InteropServices.DllImport("AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern bool ccrmfnlw(int x, int y);
}
public class hvklvldx
{
    /// <summary>
    /// The parameterless routines return nothing, so a failure inside the library is never reported
    /// to the caller.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern void jpvkggag();
}
public class jmlhgpuw
{
    [System.Runtime.InteropServices.DllImport("AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern bool biiphlyo(int x, int y);
}
public class kdergsae
{
    [System.Runtime.InteropServices.DllImport("AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern bool ysdguxer(int x, int y);
}
public class kphfzlqw
{
    [System.Runtime.InteropServices.DllImport("AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern void dsseamnl();
}
public class mrzygeot
{
    [System.Runtime.InteropServices.DllImport("AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern void hdohrpgm();
}
public class oducoadc
{
    [System.Runtime.InteropServices.DllImport("AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern void vcphatcy();
}
public class ojehtyez
{
    [System.Runtime.InteropServices.DllImport("AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern void bibyiegn();
}
