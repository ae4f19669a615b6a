/*
 * Declares bindings from managed code to functions exported by the native AppKeyX.dll, with
 * exactly one static extern method per public class, all in the global namespace. The classes hold
 * no fields and never call one another; callers invoke the static methods directly, and the
 * runtime loads the library and looks up the export whose name matches the method on the first
 * call. All bindings use the stdcall convention and pass only 32-bit signed ints, and they return
 * an int, a bool or nothing.
 */
using System.Runtime.InteropServices;

/// <summary>
/// vddasjuex has no instance members, so creating an instance gains nothing; its method is reached
/// as vddasjuex.zysejrwvx.
/// </summary>
public class vddasjuex
{
    /// <summary>
    /// With no EntryPoint set, the export is looked up by the method name zysejrwvx, so renaming
    /// this C# method breaks the binding; the EntryPointNotFoundException appears on the first
    /// call, not when the program starts.
    /// </summary>
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int zysejrwvx(int x, int y);
}

public class vidtnxdgr
{
    /// <summary>
    /// A bool result is marshaled by default as a 4-byte Win32 BOOL: any nonzero value returned by
    /// the native side becomes true and zero becomes false, so a native function returning a 1-byte
    /// value could produce wrong results.
    /// </summary>
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool edrlzzuhp(int x, int y);
}

public class vijzlprok
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool vlenlovfn(int x, int y);
}

public class vjrxixjrs
{
    /// <summary>
    /// eqylgxjfy takes no arguments and returns nothing, so a caller learns about a native failure
    /// only through an exception or a process fault.
    /// </summary>
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void eqylgxjfy();
}

public class vnnrpetni
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool kkmnlzrdc(int x, int y);
}

public class vnybuhktf
{
    /// <summary>
    /// As with the other parameterless void bindings, the call carries no data in either direction;
    /// any effect has to happen inside the native library.
    /// </summary>
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void fielypnqn();
}

public class voalpkdmw
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void xpsvzfeng();
}

public class vpdibdfmk
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void yoalqjwep();
}

public class vpnvhxyjy
{
    /// <summary>
    /// The single argument is passed by value as a 32-bit signed int, so a value above int.MaxValue
    /// cannot be passed; a uint such as 3000000000 would have to be cast and would arrive as
    /// -1294967296.
    /// </summary>
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int xgigdsezk(int x);
}

public class vqjvafniu
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool uaqfuaacn(int x, int y);
}

public class vsabessao
{
    /// <summary>
    /// SetLastError is not set here, so Marshal.GetLastWin32Error after calling pinbhzjnx does not
    /// reliably report an error code set by the native function.
    /// </summary>
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int pinbhzjnx(int x);
}

public class vtqxmctae
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool kauibdank(int x, int y);
}

public class vvgzcdvuw
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void ayfzkyyzp();
}

public class vvhmwqgpl
{
    /// <summary>
    /// On 32-bit x86, stdcall has the callee pop both int arguments, so the native export must also
    /// be declared stdcall with two 4-byte parameters or the stack is left unbalanced; on x64
    /// Windows the CallingConvention setting is ignored.
    /// </summary>
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int qxnwobpoq(int x, int y);
}

public class vwegasvoz
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int mtpjuzpck(int x);
}

public class vwuawxhtv
{
    /// <summary>
    /// The result of agxtcvwkw goes through the same BOOL conversion, so a native return of 2 or -1
    /// still reads as true in C#.
    /// </summary>
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool agxtcvwkw(int x, int y);
}

public class vxqmeyxfw
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool ukruvdvlj(int x, int y);
}

public class vymebawbs
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int tfeshxlni(int x);
}

public class vzctcqygi
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int fbswqwork(int x);
}

public class vzkseilpc
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void qmiidvaao();
}

public class wcpspxugn
{
    /// <summary>
    /// If AppKeyX.dll cannot be found on the DLL search path, the first call to ivpcqmowl or to any
    /// other binding here throws DllNotFoundException instead of failing at startup.
    /// </summary>
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void ivpcqmowl();
}

public class wffpfyocs
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void tvmopbwlz();
}

public class whzzjuxqg
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int lwqakojyc(int x);
}

public class wjfzillbm
{
    /// <summary>
    /// Both ints are copied by value, so the native side cannot change the caller's variables;
    /// results come back only through the int return value of uxgdfaqls.
    /// </summary>
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int uxgdfaqls(int x, int y);
}

public class wldnpbdur
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool iaflkckhq(int x, int y);
}

public class woakbfrye
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool trxyxggbu(int x, int y);
}

public class wpkhfgmqm
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool wngrgqrfo(int x, int y);
}

public class wpmmrmtzp
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void nifssasjt();
}

public class wsetlokwc
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int ycevuwuzx(int x);
}

public class wwvlosdkg
{
    /// <summary>
    /// The native library must match the bitness of the process; loading a 32-bit AppKeyX.dll into
    /// a 64-bit process makes the first call throw BadImageFormatException.
    /// </summary>
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool besipsphu(int x, int y);
}

public class wyympbtjn
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void vubmqhvmw();
}

public class wznezthvh
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int knhkkdtnp(int x, int y);
}

public class wzphvpvxl
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int wuhurnsze(int x, int y);
}

public class wzqraoatv
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void wybiolczu();
}

public class wzzyrgmmz
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int evoggrnms(int x);
}

public class xapeukzle
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void fjyofrazq();
}

public class xasxvvpuh
{
    /// <summary>
    /// Nothing in these declarations adds locking, so calls to anicpqiel from several threads reach
    /// the native code at the same time.
    /// </summary>
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool anicpqiel(int x, int y);
}

public class xawbqbqmv
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int cpjmtnauj(int x, int y);
}

public class xdeknuwvt
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool zgjxeqljw(int x, int y);
}

public class xdgeowhfl
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int jkaqnveft(int x);
}

public class xdrrzwwia
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void xjdslnili();
}

public class xeyntlekc
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int xidvhabkp(int x);
}

public class xfazcrset
{
    /// <summary>
    /// The parameter names x and y carry no meaning on the native side; only their order and their
    /// 32-bit size have to match the export.
    /// </summary>
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool vkyudzudk(int x, int y);
}

public class xkpmpwkzx
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool xgzkfyhtv(int x, int y);
}

public class xlhepvsoa
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool kloymquzm(int x, int y);
}

public class xmrjqloow
{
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
    /// The int result of xikhfqgbq is passed back unchanged; no check in this declaration turns a
    /// particular return value into an exception.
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
    /// A single-int binding like soirotqrw passes the argument in the first parameter position, so
    /// swapping it for a different integer width would change what the native code reads.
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
    /// <summary>
    /// No CharSet or string marshaling is needed here, because every parameter and return value in
    /// this file is a blittable int or a bool.
    /// </summary>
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
    /// <summary>
    /// Calls are not wrapped in try/catch at this level, so a fault in apzvwdqjw's native code
    /// propagates to the caller or ends the process.
    /// </summary>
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
    /// <summary>
    /// hdlysdmgf is public static, so any code in the same assembly, and any code referencing it,
    /// can call the native function directly.
    /// </summary>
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
    /// <summary>
    /// zenthesde is parameterless and void, so the stdcall and cdecl conventions pass no arguments
    /// differently here; only the export name has to match.
    /// </summary>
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
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int wgxqblccg(int x, int y);
}

public class zqmhevcah
{
    /// <summary>
    /// The order of the arguments matters: ukdzlwcgw(1, 2) and ukdzlwcgw(2, 1) send different
    /// values to the native x and y.
    /// </summary>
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
    /// <summary>
    /// ivebcqhpr binds to an export of the same AppKeyX.dll, so once the library has loaded, a
    /// missing export fails only for the binding whose name is not found.
    /// </summary>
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
    /// <summary>
    /// qwekimelp returns the BOOL-marshaled result directly; a native return of 0 is the only value
    /// that reads as false.
    /// </summary>
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool qwekimelp(int x, int y);
}

public class zzaljqypb
{
    /// <summary>
    /// zoqjpvjea passes one int in and returns one int; negative arguments such as -1 are passed
    /// unchanged as the two's-complement bit pattern 0xFFFFFFFF.
    /// </summary>
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int zoqjpvjea(int x);
}

public class zzspotrsc
{
    /// <summary>
    /// yfiodcbkz follows the two-int, bool-returning shape used by many classes here; it only works
    /// if the native export has the same name and stdcall signature.
    /// </summary>
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool yfiodcbkz(int x, int y);
}
