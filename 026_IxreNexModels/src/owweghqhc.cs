/// <summary>
/// Exposes functions exported by the native library AppKeyX.dll to managed code. Each one is
/// wrapped in its own public class that holds nothing but one static extern method, so callers
/// reach native code as ClassName.Method(...). Every declaration uses the StdCall calling
/// convention and binds to the export whose name equals the method name, since none sets
/// EntryPoint. The signatures come in four shapes: two ints in with a bool out, two ints in with an
/// int out, one int in with an int out, and no arguments with no result. The classes share no
/// managed state and need no call order; what they share is the single loaded copy of AppKeyX.dll,
/// which the runtime loads on the first call into any of them.
/// </summary>
public class hgtbtoadm
{
    /// <summary>
    /// The native return value is read as a 4-byte Win32 BOOL and converted, zero becoming false
    /// and any other value true; for example a native result of 1, 2 or -1 arrives as true. The two
    /// ints are copied by value, so the native side cannot change the caller's variables.
    /// </summary>
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern bool phlncurbl(int x, int y);
}

public class hixujmvev
{
    /// <summary>
    /// With no parameters and no return value, nothing is marshaled in either direction, and on
    /// 32-bit x86 the callee removes zero bytes from the stack. Whatever the call achieves happens
    /// on the native side and is not reported back here.
    /// </summary>
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern void qexzimqoc();
}

public class hjmtptocx
{
    /// <summary>
    /// Because EntryPoint is not set, the runtime looks up an export spelled like this method name.
    /// Renaming the C# method therefore changes which native function is bound, and a name with no
    /// matching export makes the first call throw EntryPointNotFoundException.
    /// </summary>
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern bool jjcmesjlq(int x, int y);
}

public class hjyrrugtb
{
    /// <summary>
    /// On 32-bit x86, StdCall means the native function pops its own arguments, 8 bytes for two
    /// ints. If the export was built with another convention such as Cdecl, the stack pointer would
    /// be off after every call. On x64 the runtime ignores this setting because that platform has
    /// one convention.
    /// </summary>
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern bool zvhvyqovf(int x, int y);
}

public class hkyczvsil
{
    /// <summary>
    /// The int result is copied as 32 raw bits with no conversion, so if native code produces an
    /// unsigned value, the top half of its range turns negative here; 0xFFFFFFFF, for example, is
    /// seen as -1 and 0x80000000 as -2147483648.
    /// </summary>
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern int oszobgsjq(int x);
}

public class hmuvdmtgb
{
    /// <summary>
    /// Both arguments and the result are blittable 32-bit ints, so the runtime passes them straight
    /// through registers or the stack with no conversion or temporary buffers.
    /// </summary>
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern int kxyzyeqdx(int x, int y);
}

public class hndugjphd
{
    /// <summary>
    /// The argument keeps its two's-complement bit pattern across the boundary, so a caller passing
    /// -1 hands native code the bits 0xFFFFFFFF.
    /// </summary>
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern int qtecqtrso(int x);
}

public class hogegqkfs
{
    /// <summary>
    /// SetLastError keeps its default of false, so the runtime does not save the thread's
    /// last-error value after this call, and Marshal.GetLastWin32Error read afterwards does not
    /// describe what this function did.
    /// </summary>
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern bool ajplvvmga(int x, int y);
}

public class hpakwuhat
{
    /// <summary>
    /// The call runs synchronously on the calling thread and the runtime adds no lock around it, so
    /// calls made from several threads at once reach the native function concurrently.
    /// </summary>
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern bool acbbcrknm(int x, int y);
}

/// <summary>
/// Has no fields and only the compiler-supplied public parameterless constructor, so an instance
/// can be created but holds nothing; the static method is the class's only use and is called
/// through the class name.
/// </summary>
public class hqlnuhbeu
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern bool adxhhvgev(int x, int y);
}

public class hrckrwhqk
{
    /// <summary>
    /// If AppKeyX.dll cannot be located or loaded, the first call to this or any sibling
    /// declaration throws DllNotFoundException. A library built for a different processor
    /// architecture than the running process raises BadImageFormatException instead.
    /// </summary>
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern int rtgxgnlds(int x, int y);
}

public class hrfutadkv
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern int tttcnsmvn(int x, int y);
}

public class hsugeqpad
{
    /// <summary>
    /// Returning void, this declaration gives the caller no status, so success or failure of the
    /// native work cannot be checked from its result.
    /// </summary>
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern void bnxkvvbih();
}

public class hsvvmtjgq
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern void rymmcbovt();
}

public class htlagdqlh
{
    /// <summary>
    /// Each extern method is bound on its own first call, not when its class loads. A missing
    /// export therefore fails only when this particular method is first called, while the other
    /// declarations keep working.
    /// </summary>
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern bool fpysbazfq(int x, int y);
}

public class htrllonrp
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern bool jsogfvmgl(int x, int y);
}

public class htxtbqrpb
{
    /// <summary>
    /// Unlike the int arguments, the bool return is not blittable, so after the native function
    /// returns, the runtime converts its 4-byte value into a managed bool before handing it to the
    /// caller.
    /// </summary>
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern int xomkorlwh(int x);
}

public class hviwskchz
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern bool oeafbifmq(int x, int y);
}

public class hvsfxlxlu
{
    /// <summary>
    /// ExactSpelling stays at its default of false with the default Ansi character set, so if no
    /// export matches the name exactly, the runtime also tries the same name with a trailing A
    /// appended.
    /// </summary>
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern bool qtiqxnsqx(int x, int y);
}

public class hxqrhnqsq
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern bool awfhptwms(int x, int y);
}

public class hyiavaemj
{
    /// <summary>
    /// Naming StdCall explicitly matches what the default Winapi convention means on Windows, so on
    /// that platform this call behaves the same as a declaration without the CallingConvention
    /// argument.
    /// </summary>
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern void pznmsyvad();
}

public class hyowssjbu
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern int whnnslbdh(int x, int y);
}

public class hyytckmnp
{
    /// <summary>
    /// The library is given as a bare file name with no directory, so which file gets loaded
    /// depends on the runtime's probing and the operating system's DLL search order at the first
    /// call.
    /// </summary>
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern int xzvenxjsd(int x, int y);
}

public class hzjyrucbm
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern int dgvoijqkf(int x, int y);
}

public class hzvgdzqms
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern int hmhlodflk(int x, int y);
}

public class iabakfseu
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern bool yweetzaqc(int x, int y);
}

public class iadqtqome
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern bool pekyrmdxe(int x, int y);
}

/// <summary>
/// Like every class here, it sits outside any namespace, so its name lives in the global namespace
/// and must not clash with any other global type the program references.
/// </summary>
public class iagzqmkzi
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern int inkcqwfpq(int x);
}

public class iazawbref
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern int rmfciayff(int x);
}

public class ibigqvtrn
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern bool kwljsffom(int x, int y);
}

public class ibntngvze
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern void jackjundl();
}

public class idpfxozoa
{
    /// <summary>
    /// Unlike the two-argument forms, this export takes a single 4-byte argument, so under StdCall
    /// on x86 its native definition removes exactly 4 bytes; a definition taking two ints would
    /// remove 8 and leave the caller's stack unbalanced.
    /// </summary>
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern int teazfctbz(int x);
}

public class ieaiwnefe
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern bool ujanqhffm(int x, int y);
}

public class ieikgtxwr
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern bool gsxcidfpf(int x, int y);
}

public class iewkyqsbg
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern int qeikeejke(int x, int y);
}

public class iilldfcbq
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern bool dydpslozv(int x, int y);
}

public class iizgqqjqv
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern bool pyyrlfvlq(int x, int y);
}

public class iktzyaadr
{
    /// <summary>
    /// Because every nonzero native value becomes true, distinct nonzero results from the export,
    /// say 1 and 2, cannot be told apart through this bool return.
    /// </summary>
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern bool qgudzhlcz(int x, int y);
}

public class imgmhlyxi
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern int tqfxciuxl(int x, int y);
}

public class imrakrpmo
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern int qvtpewkse(int x);
}

public class iodjbumtx
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern bool vnfpwkxzf(int x, int y);
}

public class ioewfvxtu
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern int ipyzucehz(int x, int y);
}

public class ippyldyci
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern bool qejudsghk(int x, int y);
}

public class iprhqgkqx
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern void cbmybavew();
}

public class iqufwcxze
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern bool gmlxzegic(int x, int y);
}

public class iraoqpexb
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern int qhuvonmxn(int x);
}

public class irmqembrm
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern void cswljheyi();
}

public class ishhkkcaz
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern int lhltnukbr(int x);
}

public class isnuohzsj
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern bool rdkveqjsc(int x, int y);
}

public class iswrtcbel
{
    /// <summary>
    /// Under StdCall on x86 the arguments are pushed right to left, so y is pushed first and x
    /// lands at the lower stack address, which matches a native signature that lists x before y.
    /// </summary>
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern int lvpmbyncu(int x, int y);
}

public class itspjoejq
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern int pfilvvqiz(int x, int y);
}

public class iujmxpwqg
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern bool ezdxcoqom(int x, int y);
}

public class iupgjntqt
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern int jefbrghqi(int x);
}

public class iuxqnzium
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern void qjseinirz();
}

public class ivgmagtkv
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern bool sfqwtdgcl(int x, int y);
}

public class ivtzkmykz
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern int mbzgbwinq(int x, int y);
}

public class iwqzrojqd
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern void czlovwejj();
}

public class ixdyomeet
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern int syjijgbhs(int x, int y);
}

public class ixewveshx
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern bool bazjzqedh(int x, int y);
}

public class izbxljrzh
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern void yxelzzczv();
}

public class jayfrtnzm
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern void stlrolpbx();
}

public class jcsyuqkoc
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern bool rqyiqbjre(int x, int y);
}

public class jejmqrynr
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern bool ycrslvzyj(int x, int y);
}

public class jeyyrrrii
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern int wjodfejin(int x, int y);
}

public class jfaxoowix
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern void tktxquljn();
}

public class jfiihmnnn
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern void jokvxiwdo();
}

public class jipokuduq
{
    /// <summary>
    /// No managed objects cross the boundary, only ints, so nothing needs pinning and garbage
    /// collection on other threads can proceed while the native code runs.
    /// </summary>
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern int cczyzfmtz(int x, int y);
}

public class jiriiwcqh
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern bool zgzyffkiq(int x, int y);
}

public class jjnaczqgm
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern bool hmjwljhhv(int x, int y);
}

public class jkjjzafdo
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern int ewjdnmhxo(int x, int y);
}

public class jneegerne
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern bool wztnzzpbf(int x, int y);
}

public class jqorkirei
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern bool xxxzuehuc(int x, int y);
}

public class jswxfxzgd
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern int qlisqimeb(int x, int y);
}

public class jsylyehcq
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern bool vgmibvyzf(int x, int y);
}

public class juhukpkjw
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern void izseusfro();
}

public class junpqpovm
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern int chyicbmao(int x);
}

public class juzdhlhsx
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern bool lfyhqoybv(int x, int y);
}

public class jvxftbvyr
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern bool gdjrmjwab(int x, int y);
}

public class jwsrossmw
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern int jfhtpprwv(int x, int y);
}

public class jwzyquvfi
{
    /// <summary>
    /// Being public on a public class, this method can be called by any code that can see this
    /// type, and no managed wrapper checks its arguments before they reach native code.
    /// </summary>
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern int djjegglfo(int x, int y);
}

public class jxsdbyehp
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern int ogsokovqt(int x);
}

public class jzqiwgghu
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern bool xbligflry(int x, int y);
}

public class jzqmsvvsl
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern int bkgwzqxua(int x, int y);
}

public class jzrqxtpmm
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern void xpmiqqtkw();
}

public class kbjpyejis
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern int roczawikh(int x, int y);
}

public class keteddzii
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern bool dznexcnda(int x, int y);
}

public class ketvcfbro
{
    /// <summary>
    /// No range checks apply to x or y: any value from int.MinValue to int.MaxValue, including 0
    /// and negatives, reaches the native export unchanged, and how it handles them is decided
    /// there.
    /// </summary>
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern bool ffubgmujj(int x, int y);
}

public class kfcojvpmu
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern bool gkbjzryuj(int x, int y);
}

public class kfjnqmlsd
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern int vqhbifklt(int x, int y);
}

public class kgjvchlab
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern int wdmuacihd(int x, int y);
}

public class kgvthkkbc
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern bool rpqnlqvdp(int x, int y);
}

public class kjbaajpef
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern bool lpaqpxckz(int x, int y);
}

public class kjwngdrbq
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern bool tcvdphshc(int x, int y);
}

public class kjxmmrywa
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern int qhghefopc(int x, int y);
}

public class kkxrmulqv
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern bool bsubniywq(int x, int y);
}

public class kmahhqllz
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern bool kfbibnkpo(int x, int y);
}

public class kmfnqqauy
{
    /// <summary>
    /// The returned int is not interpreted anywhere in these declarations; any meaning it carries,
    /// such as a count or a status code, is defined by the native export and by whatever code calls
    /// this method.
    /// </summary>
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern int edkuklpgq(int x);
}

public class kngnayqka
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern int icaolijmn(int x);
}

public class knwztpmna
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern int vcatifcye(int x, int y);
}

public class kpgeroktp
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern bool yrwifvitp(int x, int y);
}

public class krepwdiok
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern void khiosmdhq();
}

public class krmxultfp
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern bool oyhuuvegu(int x, int y);
}

public class krnfndelk
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern bool lpgwgpbvw(int x, int y);
}

public class kvziohzbl
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern int imhlktozv(int x, int y);
}

public class kwbpceurl
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern bool yqxdtgmub(int x, int y);
}

public class kwdepctcq
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern int buqiowzgc(int x);
}

public class kwqyjolfz
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern int ekrcxnrpt(int x, int y);
}

public class kyjfgoyjg
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern void tofoazdpp();
}

public class kyjqahcxr
{
    /// <summary>
    /// Nothing here caches or suppresses calls, so invoking this twice runs the native function
    /// twice.
    /// </summary>
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern void bunvpyxug();
}

public class kykfdiyop
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern bool vsumfjhbt(int x, int y);
}

public class kyvptfofd
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern int tufzcbkyg(int x);
}

public class laaaeajva
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern int djagtpnku(int x, int y);
}

public class laqfajaig
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern int wxeacymuk(int x);
}

public class lbjcdxwky
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern int iojbmeisp(int x);
}

public class lbpdctmwa
{
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern bool juyjnztuj(int x, int y);
}

public class lbqjptdgm
{
    /// <summary>
    /// Adding another export follows the same pattern as this last declaration: a class carrying
    /// one static extern method with the same DllImport attribute, named exactly like the native
    /// export it binds to.
    /// </summary>
    [System.Runtime.InteropServices.DllImport(@"AppKeyX.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern bool dzuzwqfvu(int x, int y);
}
