using System.Runtime.InteropServices;

/// <summary>
/// Each class here holds exactly one native export from AppKeyX.dll. The class name plays no part
/// in binding, so moving a declaration into another class still calls the same export.
/// </summary>
public class powgxowl
{
    /// <summary>
    /// No EntryPoint is set, so the method name is the export name that gets looked up. Renaming
    /// wrqhhciu, or any method below, makes its first call throw EntryPointNotFoundException. The
    /// parameter names x and y can change freely, but their count and types cannot.
    /// </summary>
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool wrqhhciu(int x, int y);
}
public class pssuoyxh {
    /// <summary>
    /// AppKeyX.dll is loaded on the first call to any of these methods, not when the program
    /// starts. If the file can't be found at that moment, that call throws DllNotFoundException. If
    /// it was built for a different bitness than the process, the call throws
    /// BadImageFormatException instead.
    /// </summary>
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool hpzsnvll(int x, int y);
}
public class pzjbqtjr {
    /// <summary>
    /// StdCall has to match how the export was built. In a 32-bit process the callee removes its
    /// own arguments from the stack, so a wrong convention or a wrong argument count leaves the
    /// stack unbalanced. In a 64-bit process the convention setting is ignored.
    /// </summary>
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool dztjptgk(int x, int y);
}
public class pzpedejv {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int ypbobxdu(int x, int y);
}
public class pzpmdztg {
    /// <summary>
    /// A bool return is marshalled as a four-byte Win32 BOOL. Zero reads as false and any other
    /// value, such as 1 or -1, reads as true, so callers only ever see the yes/no and never the
    /// exact number.
    /// </summary>
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool skcqngma(int x, int y);
}
public class qarfoltx {
    /// <summary>
    /// SetLastError is left at its default of false, so Marshal.GetLastWin32Error read after any of
    /// these calls doesn't reflect what the call did.
    /// </summary>
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool tnostmix(int x, int y);
}
public class qcbwdkgk {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool gqpvbnlv(int x, int y);
}
public class qdqztapi {
    /// <summary>
    /// This entry takes a single argument. Adding or dropping a parameter here is only correct if
    /// the native export changes the same way, because nothing checks the declared signature
    /// against the export.
    /// </summary>
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int xvskbzug(int x);
}
public class qdrboqsk {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool aphanqsy(int x, int y);
}
public class qiuhmrfh {
    /// <summary>
    /// The declarations carry no CharSet-sensitive parameters. Only plain 32-bit integers cross the
    /// boundary, so no string or buffer marshalling is involved, and no memory ownership passes
    /// between managed and native code.
    /// </summary>
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int eatrdann(int x);
}
public class qoszohor {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool lntgsdxt(int x, int y);
}
public class qvulqxfm {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int todhmjmk(int x);
}
public class qxebmegz {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int cxbdsqur(int x);
}
public class qzultemr {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int tfdrgwnd(int x);
}
public class refygndz {
    /// <summary>
    /// This entry takes no arguments and returns nothing, so the caller gets no result to check.
    /// Any effect stays inside the native library.
    /// </summary>
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void nfwocukz();
}
public class rfxgojvt {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int imesbzwg(int x);
}
public class rhodopol {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool kfivcyal(int x, int y);
}
public class rjcdyvvt {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void qpehenvv();
}
public class rjfrcwff {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void jdalkrdg();
}
public class rjtflktw {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool figercfn(int x, int y);
}
public class rjvhgrkq {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void ozmsxfqb();
}
public class rlbouzuq {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int xfluygms(int x, int y);
}
public class rlmdwweo {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int lozkltfj(int x);
}
public class rmkobvak {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void croptiyp();
}
public class roafkckr {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int bvuzoryr(int x, int y);
}
public class rqurqiol {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool qolaecsp(int x, int y);
}
public class rvzckfcf {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void xncxnsoj();
}
public class rwknxqvx {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int kjjftger(int x);
}
public class ryuxftut {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int qwjhrfoa(int x, int y);
}
public class rzfkvqdl {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool whwwkuex(int x, int y);
}
public class sbchsqdu {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int sbtdztic(int x);
}
public class scywkvbe {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool mzgzlvzp(int x, int y);
}
public class seedotkb {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool kbswpcdz(int x, int y);
}
public class sfvjydsv {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool dgbolvda(int x, int y);
}
public class sgtxqkze {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int chqyuzvt(int x);
}
public class sgziwnps {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int zoebkkrv(int x);
}
public class skafdgsf {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int jaopvjry(int x);
}
public class skqsauqu {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool ddkkepdr(int x, int y);
}
public class skrzzrud {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int usqheiqg(int x, int y);
}
public class snkpsjsj {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool twlraiep(int x, int y);
}
public class socjyljs {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int jwhyhtcs(int x);
}
public class sosaflla {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int zczinhrx(int x, int y);
}
public class sougfycn {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void mqzxboer();
}
public class srcjlnoh {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int fphctomi(int x);
}
public class sseedgvm {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void lajslihv();
}
public class svqmtbbv {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool dzslwazk(int x, int y);
}
public class sywvstbx {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool nwrrhwsi(int x, int y);
}
public class szbuojfl {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void nmkpsvxn();
}
public class szkftlbj {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void sshcsjhz();
}
public class tcexujhv {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void oyaacinl();
}
public class tcwujrlx {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int tyamufjw(int x, int y);
}
public class tdhgzfek {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool wgwemnmj(int x, int y);
}
public class tdqlrcvv {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool apqtuphk(int x, int y);
}
public class tjdewile {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void wszjpmqq();
}
public class tkgtntyf {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void tnccclcf();
}
public class tqdjwtkm {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool pwqsxvnd(int x, int y);
}
public class tstdxjor {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool zeblmwsl(int x, int y);
}
public class tucnnpix {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool cdnxltct(int x, int y);
}
public class tumbmemy {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int dgrigcqu(int x);
}
public class tvqluacb {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool gutqyewn(int x, int y);
}
public class twvwoygg {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int asvzfkyz(int x);
}
public class twxdzbcq {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void bmsqgncu();
}
public class tyhtwbra {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool oalzecid(int x, int y);
}
public class tymozqfx {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int ssthdbpe(int x);
}
public class tyrwnbog {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool wisufogn(int x, int y);
}
public class ubikamom {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool jtskbzdr(int x, int y);
}
public class uezmxiav {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool pyhayvlp(int x, int y);
}
public class uhkimnab {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool pwtjbsvv(int x, int y);
}
public class uibupibh {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int valjpnpi(int x, int y);
}
public class ujkkfqaa {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int pxlbykjy(int x, int y);
}
public class uknutskz {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool zztthbiu(int x, int y);
}
public class ulkezwwz {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int taxjplxz(int x);
}
public class ulmjplgm {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int xwrcxgml(int x);
}
public class ulodjipi {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int ejdbyzur(int x);
}
public class uswrpcxb {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool kwrevfzp(int x, int y);
}
public class utciharc {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool xgspzzgg(int x, int y);
}
public class uuutbwmk {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void vnwbzdjl();
}
public class uvyfgijy {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void zqoavztt();
}
public class uwmtuqcv {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int khejuujq(int x, int y);
}
public class uxaclete {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int lsauystl(int x);
}
public class vaxlpgvu {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int hbwdsllh(int x, int y);
}
public class vervcumw {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int gpqjffjb(int x, int y);
}
public class vlpvdajc {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void modbivff();
}
public class vlxgmbbp {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int fmwtzmky(int x, int y);
}
public class vnljtepi {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int mvvnnthn(int x, int y);
}
public class vocjuckx {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int bjqmnxdp(int x);
}
public class vqlaautl {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int sutptlwu(int x);
}
public class vtwjpsxg {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void kytelral();
}
public class vujdedgn {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool vdqekayj(int x, int y);
}
public class vyhhmvyv {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool yipcffhx(int x, int y);
}
public class vyyanvpd {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int knbbaamc(int x, int y);
}
public class wazvqhui {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool vjadhecp(int x, int y);
}
public class wckoczze {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int kmiauazp(int x, int y);
}
public class wckyznke {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool sxhlcptl(int x, int y);
}
public class wdbkbmmm {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int qyjynkqt(int x, int y);
}
public class wdfrbopj {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int qkflqfks(int x);
}
public class wgkhetse {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int dnbukuez(int x);
}
public class windjlfk {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool jphxdjzu(int x, int y);
}
public class wkdpgskw {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void fyahedpc();
}
public class wmpsyooa {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int chhawqbv(int x, int y);
}
public class wmyeifnt {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int opxgjwgw(int x);
}
public class wpoxrqom {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int relycciq(int x);
}
public class wqfagluc {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void zhuvwaoj();
}
public class wxnzelkv {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int aiwifzon(int x);
}
public class wzljtkug {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void ztqvjdnu();
}
public class wzwbiqhn {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int sfelgrqe(int x);
}
public class xausjvtt {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int ihkvgnbo(int x);
}
public class xbpyrwch {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void fkrgcdne();
}
public class xcgckazk {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int ghljsdmq(int x);
}
public class xdcxxdzj {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int syvlqokm(int x);
}
public class xdtbyrhy {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool ijrnaasn(int x, int y);
}
public class xelyoyqa {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int yhdmwfba(int x);
}
public class xiybufdv {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int scwizyfi(int x, int y);
}
public class xkrqkexx {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int yxwtgpys(int x, int y);
}
public class xpxmjssq {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int yvmtbjup(int x);
}
public class xrsxcdpv {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int xrpblrod(int x);
}
public class xvjvdqao {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool awzqgbmb(int x, int y);
}
public class xwnrsjgq {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void dotybkup();
}
public class xwojaaje {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool dhvzneqa(int x, int y);
}
public class ycziqhfg {
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int bxvywpmh(int x);
}
