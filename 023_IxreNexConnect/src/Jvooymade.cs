/*
 * Declares thirteen static entry points into the native library AppKeyX.dll, one per class, each
 * taking two ints; nine return bool as Check and four return int as Query. The runtime binds each
 * one to the export named in EntryPoint on its first call, so a missing library or export shows up
 * only then, as a DllNotFoundException or an EntryPointNotFoundException.
 */
using System.Runtime.InteropServices;

public class AppKeyNative01 {
    /// <summary>
    /// By default the bool return is marshaled as a four-byte Win32 BOOL, so any nonzero native
    /// result reads as true. StdCall must match how the export was built, because a mismatch on
    /// 32-bit x86 can unbalance the stack.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "jvyfcxpuc", CallingConvention = CallingConvention.StdCall)]
    public static extern bool Check(int x, int y);
}
public class AppKeyNative02 {
    [DllImport("AppKeyX.dll", EntryPoint = "vhvyxhmyg", CallingConvention = CallingConvention.StdCall)]
    public static extern bool Check(int x, int y);
}
public class AppKeyNative03 {
    /// <summary>
    /// Query passes the native int back unchanged, with none of the bool conversion that Check
    /// gets.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "rbcptprua", CallingConvention = CallingConvention.StdCall)]
    public static extern int Query(int x, int y);
}
public class AppKeyNative04 {
    [DllImport("AppKeyX.dll", EntryPoint = "ujanqhffm", CallingConvention = CallingConvention.StdCall)]
    public static extern bool Check(int x, int y);
}
public class AppKeyNative05 {
    [DllImport("AppKeyX.dll", EntryPoint = "etndnadfn", CallingConvention = CallingConvention.StdCall)]
    public static extern int Query(int x, int y);
}
public class AppKeyNative06 {
    [DllImport("AppKeyX.dll", EntryPoint = "mhyainhkj", CallingConvention = CallingConvention.StdCall)]
    public static extern bool Check(int x, int y);
}
public class AppKeyNative07 {
    [DllImport("AppKeyX.dll", EntryPoint = "zxehpmtwn", CallingConvention = CallingConvention.StdCall)]
    public static extern bool Check(int x, int y);
}
public class AppKeyNative08 {
    [DllImport("AppKeyX.dll", EntryPoint = "snczwivqr", CallingConvention = CallingConvention.StdCall)]
    public static extern bool Check(int x, int y);
}
public class AppKeyNative09 {
    [DllImport("AppKeyX.dll", EntryPoint = "vfwwjrybh", CallingConvention = CallingConvention.StdCall)]
    public static extern int Query(int x, int y);
}
public class AppKeyNative10 {
    [DllImport("AppKeyX.dll", EntryPoint = "zhcnomssn", CallingConvention = CallingConvention.StdCall)]
    public static extern bool Check(int x, int y);
}
public class AppKeyNative11 {
    [DllImport("AppKeyX.dll", EntryPoint = "bkwbasnlh", CallingConvention = CallingConvention.StdCall)]
    public static extern bool Check(int x, int y);
}
public class AppKeyNative12 {
    [DllImport("AppKeyX.dll", EntryPoint = "tqyqmexps", CallingConvention = CallingConvention.StdCall)]
    public static extern int Query(int x, int y);
}
public class AppKeyNative13 {
    [DllImport("AppKeyX.dll", EntryPoint = "efsesiuyo", CallingConvention = CallingConvention.StdCall)]
    public static extern bool Check(int x, int y);
}
