using System.Runtime.InteropServices;

// Moved here from DLSafeCalls.cs: its hook classes that no other built file declares, so that one copy of
// each is built. What stays in DLSafeCalls.cs repeats classes built from other files; it stays out of the build.
/// <summary>
/// Each class here wraps one native entry point of AppKeyX.dll. The DLL is located only on the
/// first call, so a missing DLL surfaces as DllNotFoundException at that call, not at startup. A
/// misspelled method name surfaces as EntryPointNotFoundException, because the C# name is used as
/// the export name.
/// </summary>
public class axicthqrp
{
    /// <summary>
    /// StdCall must match the export's calling convention, or the stack is unbalanced after the
    /// call. A bool return is marshalled by default as a 4-byte Win32 BOOL, where any non-zero
    /// value reads as true.
    /// </summary>
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)] public static extern bool iufbfteqs(int x, int y);
}
public class bbtdyrwdk
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)] public static extern bool rucnzrdim(int x, int y);
}
public class ctdtddczc
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)] public static extern bool avahyifjc(int x, int y);
}
public class cvrfmtayw
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)] public static extern bool yeqgqbjkl(int x, int y);
}
public class dactxmpni
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)] public static extern bool ygrqukoks(int x, int y);
}
public class dwfkicxqr
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)] public static extern bool ikqwjebvc(int x, int y);
}
public class dydrljlbj
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)] public static extern bool vzfejuoiy(int x, int y);
}
public class eommwwxoy
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)] public static extern bool rffdqrnmu(int x, int y);
}
public class glwdtkwwu
{
    /// <summary>
    /// This import returns the raw int instead of a bool, so callers receive the native value
    /// unchanged.
    /// </summary>
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)] public static extern int bgwmlhonb(int x, int y);
}
public class gyyjyzwyj
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)] public static extern bool ovkftlnxu(int x, int y);
}
public class iqcknzmbu
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)] public static extern bool rowbliocs(int x, int y);
}
public class iznhwakxs
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)] public static extern bool textipuhd(int x, int y);
}
public class krvgfyurm
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)] public static extern bool xqjjgfnoa(int x, int y);
}
public class kubhlqzxz
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)] public static extern bool fdilcyzfk(int x, int y);
}
public class lmfvoysco
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)] public static extern bool qaagzwfwl(int x, int y);
}
public class mhfpvjfna
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)] public static extern bool ujwrutrrd(int x, int y);
}
public class mlurlnwvc
{
    /// <summary>
    /// This import returns the raw int instead of a bool, so callers receive the native value
    /// unchanged.
    /// </summary>
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)] public static extern int brmjwitdp(int x, int y);
}
public class reodxwrhk
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)] public static extern bool gbdouusvx(int x, int y);
}
public class rseqouhhv
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)] public static extern bool oljegjmkt(int x, int y);
}
public class uohdjfred
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)] public static extern bool qpbjnuqzs(int x, int y);
}
public class vroghpkpe
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)] public static extern bool sukbpgkbu(int x, int y);
}
public class zuunimywp
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)] public static extern bool fogynabwq(int x, int y);
}
