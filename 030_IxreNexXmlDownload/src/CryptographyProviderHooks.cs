using System.Runtime.InteropServices;

// Moved here from CryptographyProvider.cs: its hook classes that no other built file declares, so that one copy of
// each is built. What stays in CryptographyProvider.cs repeats classes built from other files; it stays out of the build.
public class afefxlplv
{
    /// <summary>
    /// These classes sit in the global namespace, so each name must be unique among all global
    /// types in the build. The runtime loads AppKeyX.dll and binds the export only on the first
    /// call, not when the class loads, so a missing file or export surfaces then as
    /// DllNotFoundException or EntryPointNotFoundException. The bool result is marshaled as a
    /// 4-byte Win32 BOOL, where any nonzero value is true, so the export must return a 32-bit
    /// value.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "llqojepav", CallingConvention = CallingConvention.StdCall)]
    public extern static bool llqojepav(int x, int y);

}
public class ajmdsbwqc
{
    /// <summary>
    /// The export is found by EntryPoint, not by the C# method name. Here, as in every class of
    /// this file, the two are equal, so renaming only the method leaves the binding unchanged.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "ixcpjzppw", CallingConvention = CallingConvention.StdCall)]
    public extern static bool ixcpjzppw(int x, int y);

}
public class antkaucqb
{
    /// <summary>
    /// With StdCall the native function removes its own arguments from the stack. On 32-bit x86 the
    /// two int parameters declared here must match the export exactly, or the stack is left
    /// unbalanced. On 64-bit the convention is ignored.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "kxlhfqtnh", CallingConvention = CallingConvention.StdCall)]
    public extern static bool kxlhfqtnh(int x, int y);

}
public class aommmdygd
{
    [DllImport("AppKeyX.dll", EntryPoint = "atsojxoeb", CallingConvention = CallingConvention.StdCall)]
    public extern static bool atsojxoeb(int x, int y);

}
public class aoqowmnht
{
    [DllImport("AppKeyX.dll", EntryPoint = "uomevpvwj", CallingConvention = CallingConvention.StdCall)]
    public extern static bool uomevpvwj(int x, int y);

}
public class aqjygcvqv
{
    [DllImport("AppKeyX.dll", EntryPoint = "weojybkou", CallingConvention = CallingConvention.StdCall)]
    public extern static bool weojybkou(int x, int y);

}
public class aqmgfmdjt
{
    [DllImport("AppKeyX.dll", EntryPoint = "bchmidasr", CallingConvention = CallingConvention.StdCall)]
    public extern static bool bchmidasr(int x, int y);

}
public class aqtsepvil
{
    [DllImport("AppKeyX.dll", EntryPoint = "ogfaqtove", CallingConvention = CallingConvention.StdCall)]
    public extern static bool ogfaqtove(int x, int y);

}
public class atrxcgqcq
{
    [DllImport("AppKeyX.dll", EntryPoint = "ppxbmczpu", CallingConvention = CallingConvention.StdCall)]
    public extern static bool ppxbmczpu(int x, int y);

}
public class bchnfmyrp
{
    [DllImport("AppKeyX.dll", EntryPoint = "ojqguevfo", CallingConvention = CallingConvention.StdCall)]
    public extern static bool ojqguevfo(int x, int y);

}
public class bdpteumla
{
    /// <summary>
    /// Unlike the bool imports, the int result comes back as is, with no conversion, so callers see
    /// every bit the export returns.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "bynkexeif", CallingConvention = CallingConvention.StdCall)]
    public extern static int bynkexeif(int x, int y);

}
public class bhlpbmkqm
{
    [DllImport("AppKeyX.dll", EntryPoint = "djzvnrbcx", CallingConvention = CallingConvention.StdCall)]
    public extern static bool djzvnrbcx(int x, int y);

}
public class bhnlorwxu
{
    [DllImport("AppKeyX.dll", EntryPoint = "olaprqrab", CallingConvention = CallingConvention.StdCall)]
    public extern static bool olaprqrab(int x, int y);

}
public class bhtfbtuvu
{
    /// <summary>
    /// Takes and returns nothing, so under StdCall on x86 the export must likewise take no
    /// arguments.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "ljwoeeozm", CallingConvention = CallingConvention.StdCall)]
    public extern static void ljwoeeozm();

}
public class bkhcjdayh
{
    [DllImport("AppKeyX.dll", EntryPoint = "bywyusxyt", CallingConvention = CallingConvention.StdCall)]
    public extern static bool bywyusxyt(int x, int y);

}
public class blxggrihm
{
    [DllImport("AppKeyX.dll", EntryPoint = "qslkgxasu", CallingConvention = CallingConvention.StdCall)]
    public extern static bool qslkgxasu(int x, int y);

}
public class bmpudehcl
{
    [DllImport("AppKeyX.dll", EntryPoint = "hrvrkoojg", CallingConvention = CallingConvention.StdCall)]
    public extern static int hrvrkoojg(int x, int y);

}
public class bnnlmbkty
{
    [DllImport("AppKeyX.dll", EntryPoint = "knkgcmwhu", CallingConvention = CallingConvention.StdCall)]
    public extern static bool knkgcmwhu(int x, int y);

}
public class bnokhpupg
{
    [DllImport("AppKeyX.dll", EntryPoint = "dvgpkqncx", CallingConvention = CallingConvention.StdCall)]
    public extern static bool dvgpkqncx(int x, int y);

}
public class bnqgsjyik
{
    [DllImport("AppKeyX.dll", EntryPoint = "kbrpclahj", CallingConvention = CallingConvention.StdCall)]
    public extern static int kbrpclahj(int x, int y);

}
public class bpqvldyzf
{
    [DllImport("AppKeyX.dll", EntryPoint = "wkeskmxnx", CallingConvention = CallingConvention.StdCall)]
    public extern static bool wkeskmxnx(int x, int y);

}
public class bqzdthpca
{
    [DllImport("AppKeyX.dll", EntryPoint = "nouseawpy", CallingConvention = CallingConvention.StdCall)]
    public extern static bool nouseawpy(int x, int y);

}
public class brckbzirn
{
    [DllImport("AppKeyX.dll", EntryPoint = "isaumilhw", CallingConvention = CallingConvention.StdCall)]
    public extern static bool isaumilhw(int x, int y);

}
public class brokivoub
{
    [DllImport("AppKeyX.dll", EntryPoint = "enmpgusqo", CallingConvention = CallingConvention.StdCall)]
    public extern static bool enmpgusqo(int x, int y);

}
public class bsffqqbrg
{
    [DllImport("AppKeyX.dll", EntryPoint = "iryqbnlgx", CallingConvention = CallingConvention.StdCall)]
    public extern static bool iryqbnlgx(int x, int y);

}
public class bsqftuvxf
{
    [DllImport("AppKeyX.dll", EntryPoint = "ujylucatl", CallingConvention = CallingConvention.StdCall)]
    public extern static bool ujylucatl(int x, int y);

}
public class btdkzjiec
{
    [DllImport("AppKeyX.dll", EntryPoint = "hgjfbnbac", CallingConvention = CallingConvention.StdCall)]
    public extern static bool hgjfbnbac(int x, int y);

}
public class btjjhgfjp
{
    [DllImport("AppKeyX.dll", EntryPoint = "hzbbcfpvt", CallingConvention = CallingConvention.StdCall)]
    public extern static int hzbbcfpvt(int x, int y);

}
public class bulvkkler
{
    [DllImport("AppKeyX.dll", EntryPoint = "oahgccxih", CallingConvention = CallingConvention.StdCall)]
    public extern static bool oahgccxih(int x, int y);

}
public class bwpdyixce
{
    [DllImport("AppKeyX.dll", EntryPoint = "bgbogiprk", CallingConvention = CallingConvention.StdCall)]
    public extern static int bgbogiprk(int x, int y);

}
public class bxxphvkfi
{
    [DllImport("AppKeyX.dll", EntryPoint = "vhvyxhmyg", CallingConvention = CallingConvention.StdCall)]
    public extern static bool vhvyxhmyg(int x, int y);

}
public class bzapbrucc
{
    [DllImport("AppKeyX.dll", EntryPoint = "adpibdgsi", CallingConvention = CallingConvention.StdCall)]
    public extern static bool adpibdgsi(int x, int y);

}
public class bzwgiiuow
{
    [DllImport("AppKeyX.dll", EntryPoint = "zcqpjysqd", CallingConvention = CallingConvention.StdCall)]
    public extern static bool zcqpjysqd(int x, int y);

}
public class cabbjetze
{
    [DllImport("AppKeyX.dll", EntryPoint = "ogcbvdoud", CallingConvention = CallingConvention.StdCall)]
    public extern static bool ogcbvdoud(int x, int y);

}
public class caibjybxo
{
    [DllImport("AppKeyX.dll", EntryPoint = "hxvbsugtp", CallingConvention = CallingConvention.StdCall)]
    public extern static int hxvbsugtp(int x, int y);

}
public class ccoqkxurf
{
    [DllImport("AppKeyX.dll", EntryPoint = "rnluevphv", CallingConvention = CallingConvention.StdCall)]
    public extern static int rnluevphv(int x, int y);

}
public class ccuvxkzaq
{
    [DllImport("AppKeyX.dll", EntryPoint = "kmgbibecp", CallingConvention = CallingConvention.StdCall)]
    public extern static bool kmgbibecp(int x, int y);

}
public class cdjirweev
{
    [DllImport("AppKeyX.dll", EntryPoint = "hpoxdnfdm", CallingConvention = CallingConvention.StdCall)]
    public extern static bool hpoxdnfdm(int x, int y);

}
public class cezqhhxsy
{
    [DllImport("AppKeyX.dll", EntryPoint = "gafmmzdet", CallingConvention = CallingConvention.StdCall)]
    public extern static bool gafmmzdet(int x, int y);

}
public class cflwvoiec
{
    [DllImport("AppKeyX.dll", EntryPoint = "siqvygzuh", CallingConvention = CallingConvention.StdCall)]
    public extern static bool siqvygzuh(int x, int y);

}
public class cfrfrpdcb
{
    [DllImport("AppKeyX.dll", EntryPoint = "dyupswzha", CallingConvention = CallingConvention.StdCall)]
    public extern static void dyupswzha();

}
public class cgtelwjhp
{
    /// <summary>
    /// Takes one int, unlike most imports here. On 32-bit x86 the export must take exactly one
    /// 32-bit argument.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "ztopjsrwa", CallingConvention = CallingConvention.StdCall)]
    public extern static int ztopjsrwa(int x);

}
public class chtxyldfb
{
    [DllImport("AppKeyX.dll", EntryPoint = "rqdfjcujd", CallingConvention = CallingConvention.StdCall)]
    public extern static int rqdfjcujd(int x, int y);

}
public class chxszzauq
{
    [DllImport("AppKeyX.dll", EntryPoint = "jklofmdir", CallingConvention = CallingConvention.StdCall)]
    public extern static bool jklofmdir(int x, int y);

}
public class cirjccgmt
{
    [DllImport("AppKeyX.dll", EntryPoint = "hntyveofx", CallingConvention = CallingConvention.StdCall)]
    public extern static bool hntyveofx(int x, int y);

}
public class cjovpinzy
{
    [DllImport("AppKeyX.dll", EntryPoint = "ivaeiqdwv", CallingConvention = CallingConvention.StdCall)]
    public extern static void ivaeiqdwv();

}
public class cjseghxnt
{
    [DllImport("AppKeyX.dll", EntryPoint = "ezbnhptnt", CallingConvention = CallingConvention.StdCall)]
    public extern static void ezbnhptnt();

}
public class cjzbbrdaz
{
    [DllImport("AppKeyX.dll", EntryPoint = "nsxbofkcg", CallingConvention = CallingConvention.StdCall)]
    public extern static bool nsxbofkcg(int x, int y);

}
public class ckgeuxfye
{
    [DllImport("AppKeyX.dll", EntryPoint = "tsohomyaf", CallingConvention = CallingConvention.StdCall)]
    public extern static bool tsohomyaf(int x, int y);

}
public class clgkryatn
{
    [DllImport("AppKeyX.dll", EntryPoint = "lbiahgtkq", CallingConvention = CallingConvention.StdCall)]
    public extern static bool lbiahgtkq(int x, int y);

}
public class codwwcbli
{
    [DllImport("AppKeyX.dll", EntryPoint = "nxsbuthlj", CallingConvention = CallingConvention.StdCall)]
    public extern static bool nxsbuthlj(int x, int y);

}
public class cowfgomws
{
    [DllImport("AppKeyX.dll", EntryPoint = "yuijrpflc", CallingConvention = CallingConvention.StdCall)]
    public extern static bool yuijrpflc(int x, int y);

}
public class cphoqhfxq
{
    [DllImport("AppKeyX.dll", EntryPoint = "kuheasasq", CallingConvention = CallingConvention.StdCall)]
    public extern static bool kuheasasq(int x, int y);

}
public class crqmfjjit
{
    [DllImport("AppKeyX.dll", EntryPoint = "ypdydxzwy", CallingConvention = CallingConvention.StdCall)]
    public extern static bool ypdydxzwy(int x, int y);

}
public class ctaopmhas
{
    [DllImport("AppKeyX.dll", EntryPoint = "ecwcwoyht", CallingConvention = CallingConvention.StdCall)]
    public extern static bool ecwcwoyht(int x, int y);

}
public class ctkbhjkts
{
    [DllImport("AppKeyX.dll", EntryPoint = "lhantinko", CallingConvention = CallingConvention.StdCall)]
    public extern static bool lhantinko(int x, int y);

}
public class cuwdddbqk
{
    [DllImport("AppKeyX.dll", EntryPoint = "iltlbueae", CallingConvention = CallingConvention.StdCall)]
    public extern static int iltlbueae(int x, int y);

}
public class cwqhaorxt
{
    [DllImport("AppKeyX.dll", EntryPoint = "nxmsepdfd", CallingConvention = CallingConvention.StdCall)]
    public extern static bool nxmsepdfd(int x, int y);

}
public class cwtklcach
{
    [DllImport("AppKeyX.dll", EntryPoint = "keoczuvae", CallingConvention = CallingConvention.StdCall)]
    public extern static bool keoczuvae(int x, int y);

}
public class cypdfphtc
{
    [DllImport("AppKeyX.dll", EntryPoint = "uvgnigqfv", CallingConvention = CallingConvention.StdCall)]
    public extern static int uvgnigqfv(int x, int y);

}
public class cyztmlkwi
{
    /// <summary>
    /// Same one-argument form as cgtelwjhp.ztopjsrwa, so the same argument-count rule applies.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "rhjtxcryb", CallingConvention = CallingConvention.StdCall)]
    public extern static int rhjtxcryb(int x);

}
public class czgvfcyvh
{
    [DllImport("AppKeyX.dll", EntryPoint = "nwcbtatuw", CallingConvention = CallingConvention.StdCall)]
    public extern static bool nwcbtatuw(int x, int y);

}
public class darjeflzw
{
    [DllImport("AppKeyX.dll", EntryPoint = "madpykxfi", CallingConvention = CallingConvention.StdCall)]
    public extern static bool madpykxfi(int x, int y);

}
public class davghmmdg
{
    [DllImport("AppKeyX.dll", EntryPoint = "iivsjehlr", CallingConvention = CallingConvention.StdCall)]
    public extern static bool iivsjehlr(int x, int y);

}
public class dbczrhjrw
{
    [DllImport("AppKeyX.dll", EntryPoint = "jwmpepuvm", CallingConvention = CallingConvention.StdCall)]
    public extern static bool jwmpepuvm(int x, int y);

}
public class dbhzksoio
{
    [DllImport("AppKeyX.dll", EntryPoint = "wpufrlmvt", CallingConvention = CallingConvention.StdCall)]
    public extern static bool wpufrlmvt(int x, int y);

}
public class dblfmjhrj
{
    [DllImport("AppKeyX.dll", EntryPoint = "aemcaampf", CallingConvention = CallingConvention.StdCall)]
    public extern static bool aemcaampf(int x, int y);

}
