/*
 * Declares calls into the native library AppKeyX.dll, with one public static extern method per
 * class; each takes two int arguments by value under the StdCall convention and returns either a
 * bool or an int.
 */
using System.Runtime.InteropServices;

/// <summary>
/// These classes sit in the global namespace, so any code in the assembly can call them without a
/// using directive. With no EntryPoint given, the method name itself is the export looked up in the
/// DLL, so renaming a method changes which export is bound.
/// </summary>
public class bjzvyfhjg
{
    /// <summary>
    /// The library is resolved on the first call, not when the class loads: a missing DLL raises
    /// DllNotFoundException and a missing export raises EntryPointNotFoundException at that call.
    /// </summary>
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool nvbqmvzxf(int x, int y);
}

public class fcvjskxor
{
    /// <summary>
    /// In a 32-bit process the declared StdCall convention must match how the export was compiled;
    /// in a 64-bit process the setting is ignored, because there is a single native convention.
    /// </summary>
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool btvbqlwim(int x, int y);
}

public class geqxhqdkd
{
    /// <summary>
    /// With no MarshalAs attribute, the bool result is marshaled as a 4-byte Win32 BOOL. Any
    /// nonzero native value becomes true, and zero becomes false.
    /// </summary>
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool tfuasoujc(int x, int y);
}

public class ivyerxdfx
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool ekrupnvpj(int x, int y);
}

public class gtsqufhmd
{
    /// <summary>
    /// The bare file name is found through the Windows DLL search order, so the DLL must be placed
    /// where that search reaches, such as the application directory.
    /// </summary>
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool xlpyoowrn(int x, int y);
}

public class aerzexpuz
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool mzmikbkww(int x, int y);
}

public class fsalvbbhq
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool jmcmegjvu(int x, int y);
}

public class sgfbdozse
{
    /// <summary>
    /// SetLastError is not set, so Marshal.GetLastWin32Error after these calls does not reliably
    /// report an error code from the native function.
    /// </summary>
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool xsmauwmqf(int x, int y);
}

public class eligbwagg
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool zxobftvfq(int x, int y);
}

public class aehxupfxk
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool evjoxmrhs(int x, int y);
}

public class akofxodno
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool wjyznbtpy(int x, int y);
}

public class atdhxcjtw
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool zbigvheed(int x, int y);
}

public class oyoalzudm
{
    /// <summary>
    /// This declaration returns int, which comes back unchanged as a 32-bit value, so callers see
    /// the native number rather than a true/false reduction.
    /// </summary>
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int pexgtnnty(int x, int y);
}

public class qowgkghqw
{
    /// <summary>
    /// Both arguments are copied by value as 32-bit integers, so nothing the native side does
    /// changes the caller's variables.
    /// </summary>
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool uyrgirbqs(int x, int y);
}

public class jsbroauop
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool loqjnqzzp(int x, int y);
}

public class nrvekmplq
{
    /// <summary>
    /// Another int-returning declaration; its result is the raw native value, as with pexgtnnty.
    /// </summary>
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int ybykhfjeo(int x, int y);
}

public class hjyawmwfz
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool ofxyutrba(int x, int y);
}

public class zjqiqkjnp
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool rspwbanys(int x, int y);
}

public class eeezgdcha
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool whwkwdaye(int x, int y);
}

public class dybqkgcen
{
    /// <summary>
    /// Returns int, so callers must interpret the native number themselves rather than receive a
    /// bool.
    /// </summary>
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int ozscxfnrw(int x, int y);
}

public class qazvujqpd
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool apslhrzfi(int x, int y);
}

public class sijwzokin
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool vfuxxpgms(int x, int y);
}

public class ypvvodvzt
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool wgipeiqbh(int x, int y);
}

public class lchhnhpbm
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool fggqpkbsf(int x, int y);
}

public class kerdzpebs
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool xstwmhabl(int x, int y);
}

public class kdovruccs
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool dtnribqyc(int x, int y);
}

public class hgiwlnrir
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool wflgddums(int x, int y);
}

public class kozrmrzxq
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool swvkhndnj(int x, int y);
}

public class xyyfrxvtt
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool igsujkdzp(int x, int y);
}

public class dsmstmlkl
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool ahzxkxzif(int x, int y);
}

public class wcjqxjszs
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool vwuzmhhqi(int x, int y);
}

public class uebpctvfo
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool gvczhmrhu(int x, int y);
}

public class lsledzzcr
{
    /// <summary>
    /// Int-returning like ozscxfnrw, so changing it to bool would reduce the native value to zero
    /// versus nonzero.
    /// </summary>
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int dgmnexdyf(int x, int y);
}

public class ggnmffscr
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool bdjcsrpuz(int x, int y);
}

public class gsvqkzwwg
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool tuhdzqmbr(int x, int y);
}

public class zfbuttyhf
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool ljkbltmxa(int x, int y);
}

public class uusotjlqx
{
    /// <summary>
    /// Returns the raw 32-bit native value.
    /// </summary>
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int qbccqcmsq(int x, int y);
}

public class cwflepbtj
{
    /// <summary>
    /// Returns the raw 32-bit native value, like qbccqcmsq just above.
    /// </summary>
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int hcdpquhrp(int x, int y);
}

public class paloihfok
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool ixxrxsebn(int x, int y);
}

public class xdqpobxit
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool qvfjoxzqd(int x, int y);
}

public class lhiswilrv
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool qumnafxon(int x, int y);
}

public class fbwmpifid
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool bhvixvahc(int x, int y);
}

public class npqntoxlu
{
    /// <summary>
    /// The last declaration, again int-returning. Adding another follows the same pattern: one
    /// class, one extern method and the same library, convention and (int, int) signature.
    /// </summary>
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int jclftiajm(int x, int y);
}
