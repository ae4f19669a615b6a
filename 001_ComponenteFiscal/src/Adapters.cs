/*
 * Each class here wraps exactly one function from the native AppKeyX.dll, declared with P/Invoke
 * and the stdcall convention. The signatures take one of four shapes: no arguments and no result,
 * one int returning int, two ints returning int, or two ints returning bool. The schema classes
 * call the no-argument functions from their property getters and setters before touching the
 * backing field. The DLL is resolved on the first call. If it or an entry point cannot be found,
 * that call throws DllNotFoundException or EntryPointNotFoundException and the property access
 * fails with it.
 */
using System.Runtime.InteropServices;

public class abxeroywj
{
    /// <summary>
    /// The bool result uses the default P/Invoke marshalling as a 4-byte Win32 BOOL, so any nonzero
    /// native value arrives as true.
    /// </summary>
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool codctcmub(int x, int y);
}

public class afbwqxcew
{
    /// <summary>
    /// ComprobanteConcepto.Items calls this in its getter before returning the field, so a native
    /// exception here means the caller never gets the array.
    /// </summary>
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void bexhazcjh();
}

public class agkdwgdrj
{
    /// <summary>
    /// The int result is passed back unchanged, with no range check on this side.
    /// </summary>
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int bbllbjhff(int x);
}

public class anfbhhkjy
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool yopehbvpv(int x, int y);
}

public class aqvmbadwl
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int ulihbavez(int x);
}

public class arcggtqxi
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void fxfbkbjbx();
}

public class asdzzucqg
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool zuzgsiifb(int x, int y);
}

public class athepfzym
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int rsgvsjirr(int x, int y);
}

/// <summary>
/// The ComprobanteConcepto.importe getter calls this before returning the stored string.
/// </summary>
public class atpqeqhmx
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void qihrhybms();
}

/// <summary>
/// The TimbreFiscalDigital.UUID setter calls this before assigning, so a throw leaves the old UUID
/// in place.
/// </summary>
public class atyxljxhw
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void yhnaihtaf();
}

public class azhgiblax
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int vongzoznu(int x, int y);
}

public class bdpteumla
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int bynkexeif(int x, int y);
}

public class bhtfbtuvu
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void ljwoeeozm();
}

public class bmpudehcl
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int hrvrkoojg(int x, int y);
}

public class bxxphvkfi
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool vhvyxhmyg(int x, int y);
}

/// <summary>
/// This is called from two places: the ComprobanteConceptoParte.cantidad setter and the
/// ComprobanteImpuestosTraslado.impuesto getter.
/// </summary>
public class cfrfrpdcb
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void dyupswzha();
}

public class cgtelwjhp
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int ztopjsrwa(int x);
}


public class cirjccgmt
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool hntyveofx(int x, int y);
}

public class cjovpinzy
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void ivaeiqdwv();
}

/// <summary>
/// The valorUnitarioSpecified setter calls this before storing the flag.
/// </summary>
public class cjseghxnt
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void ezbnhptnt();
}

public class cowfgomws
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool yuijrpflc(int x, int y);
}

public class cuwdddbqk
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int iltlbueae(int x, int y);
}

public class cyztmlkwi
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int rhjtxcryb(int x);
}



public class dybqkgcen
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int ozscxfnrw(int x, int y);
}










