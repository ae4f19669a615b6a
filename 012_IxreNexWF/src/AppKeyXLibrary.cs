using System.Runtime.InteropServices;

/// <summary>
/// Each class wraps one export, and the method name is also the exported symbol, since no
/// EntryPoint is set. Renaming a method breaks the lookup with EntryPointNotFoundException on first
/// call.
/// </summary>
public class acbbatnax
{
    /// <summary>
    /// AppKeyX.dll is loaded on the first call, not at startup, so a missing DLL surfaces as
    /// DllNotFoundException at that call site.
    /// </summary>
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool tajqiwdvg(int x, int y);
}

public class acsjxbhwl
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool xajwazlxy(int x, int y);
}

public class atxybjffs
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool kylfleuik(int x, int y);
}

public class ccoqkxurf
{
    /// <summary>
    /// An int return is passed through unchanged; callers interpret the value, including zero or
    /// negatives.
    /// </summary>
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int rnluevphv(int x, int y);
}

public class dgwrrrfrg
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool qyrjavxvo(int x, int y);
}

public class dxwaxmbqk
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool lcgnxdfmf(int x, int y);
}

public class gxinaxaxq
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool oymkuavcb(int x, int y);
}

public class njsyhochv
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool tohyouyhp(int x, int y);
}

public class rahjbepbo
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool oynrbtoam(int x, int y);
}

public class swaiymzzi
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool zidljhovi(int x, int y);
}

public class ttokbnyya
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool idprnigan(int x, int y);
}

public class unflnjutg
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int exxkdgkug(int x, int y);
}

public class unshozspf
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int dxbyuouwz(int x, int y);
}

public class uohdjfred
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool qpbjnuqzs(int x, int y);
}

public class xmjeugqnu
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int fucgxcrxe(int x, int y);
}

public class yrcorfzyc
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool apzvwdqjw(int x, int y);
}

public class zkaxmyxgj
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool ajqerewer(int x, int y);
}
