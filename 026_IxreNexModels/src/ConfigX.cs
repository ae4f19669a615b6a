/*
 * Binds managed code to the native AppKeyX.dll, and every wrapper class holds exactly one static
 * extern entry point. None of the code here runs on its own: each call crosses into the native
 * library, which the runtime loads on the first call to any of these methods and reuses for later
 * ones. The classes sit in the global namespace, so callers reach them with no using directive.
 * Entry points take zero, one or two 32-bit ints and return bool, int or nothing.
 */
using System.Runtime.InteropServices;

/// <summary>
/// The class has no instance members, so it is never needed as an object: calls go through the
/// static method, as in xkpmpwkzx.xgzkfyhtv(1, 2).
/// </summary>
public class xkpmpwkzx
{
    /// <summary>
    /// No EntryPoint is set, so the runtime looks up an export named exactly like the method, and
    /// renaming the method breaks the binding. A missing export throws EntryPointNotFoundException
    /// and a missing DLL throws DllNotFoundException on that call, not when the program starts.
    /// </summary>
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool xgzkfyhtv(int x, int y);
}


public class xlhepvsoa
{
    /// <summary>
    /// By default a bool result is marshalled as a 4-byte Win32 BOOL: any nonzero value from the
    /// native function reads as true, and only zero reads as false.
    /// </summary>
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool kloymquzm(int x, int y);
}


public class xmrjqloow
{
    /// <summary>
    /// On 32-bit x86, StdCall makes the callee pop its own arguments, so the setting must match how
    /// the DLL exports the function. On x64 there is a single convention and the setting has no
    /// effect.
    /// </summary>
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool abaopfocf(int x, int y);
}

public class xnknbpnve
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool yilvyyrns(int x, int y);
}


public class xpisispuo
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool mbbwklkpv(int x, int y);
}


public class xudxhwvgz
{
    /// <summary>
    /// An int result comes back as the native 32-bit value with no conversion to bool, so callers
    /// see exactly what the DLL returns.
    /// </summary>
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int xikhfqgbq(int x, int y);
}


public class xxgrgmkii
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int ffdtwjwyi(int x, int y);
}

public class xxsjiotdj
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool sryumoqgs(int x, int y);
}



public class ybfiqtmik
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool glpevqehj(int x, int y);
}

public class ybjyfsxvj
{
    /// <summary>
    /// This entry point takes one argument, so the DLL export must accept exactly one 32-bit
    /// parameter.
    /// </summary>
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int soirotqrw(int x);
}

public class yewxvgieo
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool umevjmeua(int x, int y);
}

public class yfjgxtbgm
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int gnlacnjjd(int x, int y);
}

public class yfqdoupsb
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool bwkmqrrlw(int x, int y);
}


public class ygtlissva
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int coetgspau(int x);
}

public class yipazeiuu
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int fnwtfmusj(int x, int y);
}

public class ykcndzuzj
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int kudzhoibe(int x);
}


public class ynjlcmsyv
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool axjcghamk(int x, int y);
}

public class yobmvcjfz
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int gytzbblij(int x, int y);
}

public class yolabvixn
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool npjldruab(int x, int y);
}

public class ypfozjagq
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int zxqudsvis(int x);
}

public class yptghjfhg
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int cayauceqa(int x);
}

public class yqpvxinho
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool cfuexnbae(int x, int y);
}

public class yqsjjmwcj
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int jgahqudth(int x);
}

public class yrcorfzyc
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool apzvwdqjw(int x, int y);
}


public class ysjpyhvhd
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool ydrvxjhsp(int x, int y);
}


public class ytbxanikz
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int jjcwbejoz(int x);
}

public class ytsgujnjf
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int iwhuxvmyb(int x);
}




public class yvynynppa
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int zipcegjom(int x, int y);
}

public class yxmxgiwmy
{
    /// <summary>
    /// It takes and returns nothing, so the call itself tells a caller only whether the export
    /// could be bound.
    /// </summary>
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void cljskhqci();
}

public class yyugecyyk
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool vfgddpjxs(int x, int y);
}

public class yznkyrhxo
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void unrwlsyza();
}

public class zahxeerit
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool hdlysdmgf(int x, int y);
}





public class zdvtejamj
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int aswkjhhaf(int x);
}


public class zjnvdvwuc
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int vmvadbgzz(int x);
}

public class zkiokodxp
{
    /// <summary>
    /// Like the other parameterless exports it is declared void, so any value the native function
    /// leaves behind is ignored.
    /// </summary>
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void fyzakfbcz();
}

public class zkjfqgeql
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void xxbxdlgxb();
}

public class zlhodykcr
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool kjjvnbjoi(int x, int y);
}

public class zlougcbgo
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int dtnbmjnvf(int x, int y);
}

public class zmdjnygvs
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void zenthesde();
}

public class zncolakzc
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int uyxyshhda(int x);
}

public class znxmapctx
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int lbtrzzkoh(int x, int y);
}

public class zooihptfx
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int jfavazaqv(int x);
}

public class zooulscnu
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int oxlrripkr(int x);
}

public class zpblffomq
{
    /// <summary>
    /// Arguments are passed in declared order, so swapping x and y here would swap them for the
    /// native code as well.
    /// </summary>
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int wgxqblccg(int x, int y);
}

public class zqmhevcah
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool ukdzlwcgw(int x, int y);
}

public class zqshldoag
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool jolkbckks(int x, int y);
}

public class zrdelbchs
{
    /// <summary>
    /// x is passed by value as a 32-bit int, so the native code gets a copy and cannot change the
    /// caller's variable.
    /// </summary>
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int xemmqopiq(int x);
}

public class zrnuubnfo
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int hruzatmcl(int x);
}

public class zrpkqkotj
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void qmuaumxqk();
}


public class zsfggsebh
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void ivebcqhpr();
}

public class ztlgmfqzt
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int dadjpqgpa(int x);
}

public class zvkdlwyrh
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool qwekimelp(int x, int y);
}

public class zzaljqypb
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int zoqjpvjea(int x);
}

public class zzspotrsc
{
    /// <summary>
    /// Like every declaration here it repeats the library name, so moving or renaming the DLL means
    /// changing each DllImport string.
    /// </summary>
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool yfiodcbkz(int x, int y);
}
