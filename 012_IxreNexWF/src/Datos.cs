/// <summary>
/// The library is loaded on the first call to any of these methods, not at startup. A missing
/// AppKeyX.dll raises DllNotFoundException at that first call.
/// </summary>
public class agezgtwa
{
    /// <summary>
    /// No EntryPoint is set, so the export is looked up by the method's own name. Renaming the
    /// method breaks the lookup with EntryPointNotFoundException. The bool return is marshalled as
    /// a 4-byte Win32 BOOL, so any nonzero value reads as true.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern bool glmsmfym(int x, int y);
}
public class vlpvdajc
{
    [System.Runtime.InteropServices.DllImport("AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern void modbivff();
}
public class wzljtkug
{
    [System.Runtime.InteropServices.DllImport("AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern void ztqvjdnu();
}
