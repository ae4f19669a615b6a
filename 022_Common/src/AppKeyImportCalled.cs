using System.Runtime.InteropServices;

/// <summary>
/// Hook classes that the code calls and no file of the first commit declares, each declared like its
/// siblings: one export of AppKeyX.dll, looked up by the method name.
/// </summary>
public class epxjnjdqt
{
    /// <summary>
    /// Each class in this file declares one export of AppKeyX.dll. With no EntryPoint given, the
    /// runtime binds by the method name, so renaming a method breaks the lookup. The DLL is loaded
    /// on the first call, and a missing DLL or export then throws DllNotFoundException or
    /// EntryPointNotFoundException at that call.
    /// </summary>
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void sqlvfuata();
}

public class eqdcklpne
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void uirovmilb();
}

public class errgofazi
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void ezuqrekrt();
}

public class esjojioes
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void drydkpvya();
}

public class fatnznvct
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void bnqkvloln();
}

public class fkcuyphid
{
    /// <summary>
    /// C# int is marshaled as a 32-bit signed value by value, both as argument and as result.
    /// </summary>
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int iqrplkqgt(int x);
}

public class foxpfxckn
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void wutaiopsh();
}

public class gfcnqaokf
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void deaucldry();
}

public class gwcxaoohe
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int uspwrozcm(int x);
}

public class gzbycesxx
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void mvzrnhkfl();
}

public class heeiarvfd
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void ygagsysnc();
}

public class lciewxznk
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void rfzwiumym();
}

public class lickqikkb
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int rxjojqfgm(int x);
}

public class lifblecri
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void bjrwvwquk();
}

public class lkuufbgcw
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int rkqvqqfqq(int x);
}

public class lpswvmegv
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void dyigjmirz();
}

public class lsgcwxfaf
{
    /// <summary>
    /// Two 32-bit ints are passed left to right, so swapping them changes the call.
    /// </summary>
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int fxemeeakl(int x, int y);
}

public class ltvfknslw
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void ocfxspdbz();
}

public class lxmaymwbv
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void raincmask();
}

public class mgpbjmkqz
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int sbcmgpbyn(int x);
}

public class moddsyrvu
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void udismjcib();
}

public class niyaddrse
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void jcewayvfi();
}

public class njvoryuei
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void wwcxrviah();
}

public class nmfwefmoy
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int jcuryqrdg(int x);
}

public class notoqzzpp
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void qlolualcf();
}

public class npshqgdiq
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int qerpbwpkb(int x);
}

public class npzudocoz
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int xugfvkhlc(int x);
}

public class nsaihxsru
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void rzgydomfz();
}

public class ocpwibykk
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int ikscexhdk(int x, int y);
}

public class ofzpvxulh
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void ygallpfnl();
}

public class ojdzsvdcz
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int aysxhdxrt(int x);
}

public class omxtfviet
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void saizsjddg();
}

public class opcrgkgyv
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void xtzdsstdo();
}

public class oummzsjoq
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void rfmdjyhmx();
}

public class ozuyhneg
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void splvaexh();
}

public class pburjniky
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void bxkfjlhhi();
}

public class pcsdyryf
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void jozoxqdi();
}

public class psmrbqwpz
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void byzaavckr();
}

public class qfyfntgfu
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void xkkfunapm();
}

public class qkwryqitl
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int qfczaleax(int x);
}

public class qqmdtofun
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int vvtcmzazb(int x);
}

public class qrbkhswxc
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int nnvkfffoj(int x);
}

public class rdzwxicbw
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void umugazkpx();
}

public class rekmzasgn
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void udkebynkd();
}

public class rgbzdlglu
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int wqeawviae(int x);
}

public class rgevveyxo
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int nnodjwwnm(int x);
}

public class rgwanzhqo
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void intrrgzyb();
}

public class rqvkowook
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void dmbqrrmku();
}

public class rtqjlhenw
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void yrfexynqr();
}

public class rtuafpewd
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void nnnuluwvr();
}

public class sarwjaqrf
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void ggeueaxrf();
}

public class sfsacilki
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void dduvowofx();
}

public class sllfpbysg
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void wbggjahed();
}

public class slqfflxmz
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void xigtujdeo();
}

public class ssqzsofuk
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void mquysorht();
}

public class swsxnpjdm
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void nfsldpeye();
}

public class taxrfowvq
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void edlkivcug();
}

public class tgdkpvvtz
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int xxzpgjvzz(int x);
}

public class tqgeethxt
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int qmoqubggu(int x);
}

public class ttrcocyxm
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void eyqkfoygr();
}

public class twpoftxum
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void oambgdnbn();
}

public class tzebzdypv
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int gsouhrxnu(int x, int y);
}

public class uemjiagsk
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void cmzfooipq();
}

public class uikqrnebe
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void ugzaslmyv();
}

public class uyszjtayn
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void alyiyunsk();
}

public class vaqzhkoiw
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void crbsajeah();
}

public class vazeiucwz
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void wbbiqhfob();
}

public class vbvewajeo
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int xjjpcahuf(int x, int y);
}

public class yxvbxylg
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void cuyylmkr();
}

public class zfvksnke
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void nusuyqcd();
}

public class modCommon
{
    /// <summary>
    /// Same binding rules as the other declarations: the export is found by the name "unlock", uses
    /// StdCall and takes no arguments.
    /// </summary>
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void unlock();
}
