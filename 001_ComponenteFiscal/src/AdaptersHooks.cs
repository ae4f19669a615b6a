using System.Runtime.InteropServices;

// Moved here from Adapters.cs: its hook classes that no other built file declares, so that one copy of
// each is built. What stays in Adapters.cs repeats classes built from other files; it stays out of the build.
public class chbnfvjtw
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool bvpftdfzx(int x, int y);
}
public class divxaphgw
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int havtikwwm(int x, int y);
}
public class dmqjuzmzl
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int fcgpgfnpb(int x);
}
public class eadcctgxl
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int beseeeywc(int x);
}
public class eahudfynb
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool kpubuzdsp(int x, int y);
}
public class eawzdvcog
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int qxbxbvprv(int x, int y);
}
public class ecrekmrqy
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void tqslgemjg();
}
public class edahauavj
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int lgbkehlui(int x, int y);
}
public class ehuosfhyq
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool wamdnwwja(int x, int y);
}
public class eiucgrdqk
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int bsdepmzwn(int x);
}
public class ejynrynkt
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool jjnlydxar(int x, int y);
}
/// <summary>
/// Runs before every TimbreFiscalDigital.selloCFD read.
/// </summary>
public class ekyjyrmza
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void urwamgtlc();
}
/// <summary>
/// Entry points that take int arguments must keep the exact parameter count and types. A StdCall
/// signature mismatch unbalances the stack or fails to resolve the export.
/// </summary>
public class elaecckcb
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int mkheyhxby(int x);
}
