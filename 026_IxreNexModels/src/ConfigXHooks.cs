using System.Runtime.InteropServices;

// Moved here from ConfigX.cs: its hook classes that no other built file declares, so that one copy of
// each is built. What stays in ConfigX.cs repeats classes built from other files; it stays out of the build.
public class xkukdkiqm
{
    /// <summary>
    /// Each class wraps a single export taking (int, int). The bool return is marshalled by default
    /// as a 4-byte Win32 BOOL, so any nonzero value from the export reads as true.
    /// </summary>
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool kmektvgkp(int x, int y);
}
/// <summary>
/// Unlike most neighbours, this export returns an int, so its result is a value rather than a
/// success flag.
/// </summary>
public class xmjeugqnu
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int fucgxcrxe(int x, int y);
}
/// <summary>
/// The DLL and its export are resolved on the first call, not when the class loads. A missing
/// AppKeyX.dll therefore surfaces at the call as DllNotFoundException, and a missing export as
/// EntryPointNotFoundException.
/// </summary>
public class xopvekuxo
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool ruoapxvqs(int x, int y);
}
public class xtenmardl
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool bxjlqmtvy(int x, int y);
}
public class xvtligcml
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool hdpyifgcr(int x, int y);
}
public class xyantpjex
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool gzketvcnw(int x, int y);
}
public class xynsuiuob
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool prpbbnhph(int x, int y);
}
public class ygtiufecg
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool hghmqksye(int x, int y);
}
public class ymlpgwmiw
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool wegoorrvj(int x, int y);
}
/// <summary>
/// Like xmjeugqnu, this returns the export's int unchanged, so callers must not treat it as a
/// success flag.
/// </summary>
public class yreulsqvf
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int nkjtymarv(int x, int y);
}
/// <summary>
/// Returns an int value rather than a flag.
/// </summary>
public class ysvmfwhwq
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int mydmrcnvy(int x, int y);
}
public class yugtwvxqd
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool hxebcxscy(int x, int y);
}
/// <summary>
/// Returns an int value rather than a flag.
/// </summary>
public class yuwifsdgn
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int pwoilbvjp(int x, int y);
}
public class yvsdisxwo
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool efsesiuyo(int x, int y);
}
/// <summary>
/// Returns an int value rather than a flag.
/// </summary>
public class zbqikgdln
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int tychytlbe(int x, int y);
}
public class zbxaluhmv
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool gudqkoxhw(int x, int y);
}
public class zdioyrhsi
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool nibwowivn(int x, int y);
}
public class zdqimrvid
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool lnosqoqer(int x, int y);
}
public class zeyykpqif
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool vlezwpygl(int x, int y);
}
public class zscshrdop
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool dfxcktypw(int x, int y);
}
