using System.Runtime.InteropServices;

// Moved here from AppKeyXLibrary.cs: its hook classes that no other built file declares, so that one copy of
// each is built. What stays in AppKeyXLibrary.cs repeats classes built from other files; it stays out of the build.
public class acsjxbhwl
{
    /// <summary>
    /// No EntryPoint is given, so each method binds to the AppKeyX.dll export with its own name,
    /// and renaming a method breaks that binding. StdCall must match how the export was built. The
    /// bool result is marshalled as a 4-byte Win32 BOOL.
    /// </summary>
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool xajwazlxy(int x, int y);
}
/// <summary>
/// AppKeyX.dll is loaded on the first call, so a missing DLL surfaces only then, as
/// DllNotFoundException.
/// </summary>
public class atxybjffs
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool kylfleuik(int x, int y);
}
public class dgwrrrfrg
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool qyrjavxvo(int x, int y);
}
public class dxwaxmbqk
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool lcgnxdfmf(int x, int y);
}
public class gxinaxaxq
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool oymkuavcb(int x, int y);
}
public class njsyhochv
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool tohyouyhp(int x, int y);
}
public class rahjbepbo
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool oynrbtoam(int x, int y);
}
public class swaiymzzi
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool zidljhovi(int x, int y);
}
public class ttokbnyya
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool idprnigan(int x, int y);
}
public class unflnjutg
{
    /// <summary>
    /// This one returns int instead of bool, so the raw value reaches the caller.
    /// </summary>
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int exxkdgkug(int x, int y);
}
public class unshozspf
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int dxbyuouwz(int x, int y);
}
public class zkaxmyxgj
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool ajqerewer(int x, int y);
}
