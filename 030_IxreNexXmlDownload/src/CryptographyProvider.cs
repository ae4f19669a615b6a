/*
 * Declares managed entry points into the native library AppKeyX.dll, one per class, each a static
 * extern method bound by P/Invoke with the stdcall convention. Managed code calls these statics
 * directly, as the RSAOAEP256Encryption constructor does with arcggtqxi.fxfbkbjbx, and gets back
 * whatever the native export computes. No state is held on the managed side; any state lives
 * inside the native library. The library is loaded and each export is resolved on its first call,
 * so a missing AppKeyX.dll or entry point shows up then as DllNotFoundException or
 * EntryPointNotFoundException, not at startup.
 */
using System.Runtime.InteropServices;

/// <summary>
/// Each class in this file wraps exactly one export; the parameter names x and y mean nothing to
/// the marshaler, and only their order and 32-bit int type have to match the native function.
/// </summary>
public class aawbwxkpe
{
    /// <summary>
    /// The EntryPoint string must match the export name in AppKeyX.dll exactly, and StdCall must
    /// match how that export was built, because a mismatched convention leaves the call stack
    /// unbalanced.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "yabqpdasx", CallingConvention = CallingConvention.StdCall)]
    public extern static bool yabqpdasx(int x, int y);

}

public class abxeroywj
{
    [DllImport("AppKeyX.dll", EntryPoint = "codctcmub", CallingConvention = CallingConvention.StdCall)]
    public extern static bool codctcmub(int x, int y);

}

public class acbbatnax
{
    [DllImport("AppKeyX.dll", EntryPoint = "tajqiwdvg", CallingConvention = CallingConvention.StdCall)]
    public extern static bool tajqiwdvg(int x, int y);

}

public class adfulheje
{
    /// <summary>
    /// The int result is passed back unchanged rather than narrowed to true or false, so callers
    /// compare it or test it against zero themselves.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "vaingpgzm", CallingConvention = CallingConvention.StdCall)]
    public extern static int vaingpgzm(int x, int y);

}

public class aehxupfxk
{
    [DllImport("AppKeyX.dll", EntryPoint = "evjoxmrhs", CallingConvention = CallingConvention.StdCall)]
    public extern static bool evjoxmrhs(int x, int y);

}

public class aerzexpuz
{
    [DllImport("AppKeyX.dll", EntryPoint = "mzmikbkww", CallingConvention = CallingConvention.StdCall)]
    public extern static bool mzmikbkww(int x, int y);

}

public class afbwqxcew
{
    [DllImport("AppKeyX.dll", EntryPoint = "bexhazcjh", CallingConvention = CallingConvention.StdCall)]
    public extern static void bexhazcjh();

}


public class agkdwgdrj
{
    [DllImport("AppKeyX.dll", EntryPoint = "bbllbjhff", CallingConvention = CallingConvention.StdCall)]
    public extern static int bbllbjhff(int x);

}

public class agyrgnjcu
{
    [DllImport("AppKeyX.dll", EntryPoint = "lbshbnhuo", CallingConvention = CallingConvention.StdCall)]
    public extern static int lbshbnhuo(int x, int y);

}

public class ahtbtpgpr
{
    [DllImport("AppKeyX.dll", EntryPoint = "ocpyqvndx", CallingConvention = CallingConvention.StdCall)]
    public extern static void ocpyqvndx();

}

public class aijtxtbxh
{
    [DllImport("AppKeyX.dll", EntryPoint = "ggrulbyao", CallingConvention = CallingConvention.StdCall)]
    public extern static int ggrulbyao(int x);

}


public class akofxodno
{
    [DllImport("AppKeyX.dll", EntryPoint = "wjyznbtpy", CallingConvention = CallingConvention.StdCall)]
    public extern static bool wjyznbtpy(int x, int y);

}

public class alcmocypt
{
    [DllImport("AppKeyX.dll", EntryPoint = "sabxieazf", CallingConvention = CallingConvention.StdCall)]
    public extern static int sabxieazf(int x, int y);

}

public class alymcncuz
{
    [DllImport("AppKeyX.dll", EntryPoint = "neyjyzfam", CallingConvention = CallingConvention.StdCall)]
    public extern static int neyjyzfam(int x, int y);

}

public class anfbhhkjy
{
    [DllImport("AppKeyX.dll", EntryPoint = "yopehbvpv", CallingConvention = CallingConvention.StdCall)]
    public extern static bool yopehbvpv(int x, int y);

}




public class apmwcjeuo
{
    [DllImport("AppKeyX.dll", EntryPoint = "jtflvwuel", CallingConvention = CallingConvention.StdCall)]
    public extern static int jtflvwuel(int x, int y);

}




public class aqvmbadwl
{
    [DllImport("AppKeyX.dll", EntryPoint = "ulihbavez", CallingConvention = CallingConvention.StdCall)]
    public extern static int ulihbavez(int x);

}

public class arcggtqxi
{
    /// <summary>
    /// The RSAOAEP256Encryption constructor calls this wrapper, so changing its name, entry point
    /// or signature breaks that call.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "fxfbkbjbx", CallingConvention = CallingConvention.StdCall)]
    public extern static void fxfbkbjbx();

}

public class asdzzucqg
{
    [DllImport("AppKeyX.dll", EntryPoint = "zuzgsiifb", CallingConvention = CallingConvention.StdCall)]
    public extern static bool zuzgsiifb(int x, int y);

}

public class atdhxcjtw
{
    [DllImport("AppKeyX.dll", EntryPoint = "zbigvheed", CallingConvention = CallingConvention.StdCall)]
    public extern static bool zbigvheed(int x, int y);

}

public class athepfzym
{
    [DllImport("AppKeyX.dll", EntryPoint = "rsgvsjirr", CallingConvention = CallingConvention.StdCall)]
    public extern static int rsgvsjirr(int x, int y);

}

public class atpqeqhmx
{
    [DllImport("AppKeyX.dll", EntryPoint = "qihrhybms", CallingConvention = CallingConvention.StdCall)]
    public extern static void qihrhybms();

}


public class atyxljxhw
{
    [DllImport("AppKeyX.dll", EntryPoint = "yhnaihtaf", CallingConvention = CallingConvention.StdCall)]
    public extern static void yhnaihtaf();

}

public class azfoufivq
{
    [DllImport("AppKeyX.dll", EntryPoint = "qvsuwdjhb", CallingConvention = CallingConvention.StdCall)]
    public extern static bool qvsuwdjhb(int x, int y);

}

public class baocuvbil
{
    [DllImport("AppKeyX.dll", EntryPoint = "lgalkfpnp", CallingConvention = CallingConvention.StdCall)]
    public extern static void lgalkfpnp();

}


public class bdiokvifr
{
    [DllImport("AppKeyX.dll", EntryPoint = "kijwjmmiv", CallingConvention = CallingConvention.StdCall)]
    public extern static bool kijwjmmiv(int x, int y);

}







public class bmmibyune
{
    [DllImport("AppKeyX.dll", EntryPoint = "klwsjprpb", CallingConvention = CallingConvention.StdCall)]
    public extern static int klwsjprpb(int x);

}




















public class calgppqwb
{
    [DllImport("AppKeyX.dll", EntryPoint = "elwxpdkze", CallingConvention = CallingConvention.StdCall)]
    public extern static void elwxpdkze();

}

public class caqrgwmpc
{
    [DllImport("AppKeyX.dll", EntryPoint = "gjcoxmhcb", CallingConvention = CallingConvention.StdCall)]
    public extern static int gjcoxmhcb(int x, int y);

}








public class chcismzbv
{
    [DllImport("AppKeyX.dll", EntryPoint = "cvghyngyd", CallingConvention = CallingConvention.StdCall)]
    public extern static int cvghyngyd(int x);

}

public class chewqlxqa
{
    [DllImport("AppKeyX.dll", EntryPoint = "fhuzrdaxx", CallingConvention = CallingConvention.StdCall)]
    public extern static int fhuzrdaxx(int x, int y);

}
















public class cwflepbtj
{
    [DllImport("AppKeyX.dll", EntryPoint = "hcdpquhrp", CallingConvention = CallingConvention.StdCall)]
    public extern static int hcdpquhrp(int x, int y);

}










