using System.Runtime.InteropServices;


/// <summary>
/// AppKeyX.dll is loaded only on the first call. If it cannot be found, that call throws
/// DllNotFoundException.
/// </summary>
public class agezgtwa
{
    /// <summary>
    /// The method name is the exported entry point, so renaming it makes the call fail with
    /// EntryPointNotFoundException. By default the bool return is marshalled as a 4-byte Win32
    /// BOOL, so any nonzero result is true.
    /// </summary>
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool glmsmfym(int x, int y);

}

public class agkeodog
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool edwvcjzw(int x, int y);

}

public class atbtucdf
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool tnknmfik(int x, int y);

}

public class cmtpqkfv
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool ccrmfnlw(int x, int y);

}

public class jmlhgpuw
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool biiphlyo(int x, int y);

}

public class kdergsae
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool ysdguxer(int x, int y);

}

public class oducoadc
{
    /// <summary>
    /// This has no return value, so the caller gets no pass or fail result from this call.
    /// </summary>
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void vcphatcy();

}

public class ojehtyez
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void bibyiegn();

}

public class vlpvdajc
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void modbivff();

}
