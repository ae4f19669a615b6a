/*
 * Exposes five native functions from AppKeyX.dll through static StdCall imports, each taking two
 * ints; three return bool and two return int.
 */
using System.Runtime.InteropServices;

public class acbbatnax
{
    /// <summary>
    /// The DLL is located only on the first call, so a missing AppKeyX.dll throws
    /// DllNotFoundException there, not at startup.
    /// </summary>
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool tajqiwdvg(int x, int y);
}



public class ccoqkxurf
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int rnluevphv(int x, int y);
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

