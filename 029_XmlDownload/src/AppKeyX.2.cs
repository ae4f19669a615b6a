/*
 * Declares nine P/Invoke bindings into the native AppKeyX.dll. Each class maps a differently named
 * export to the same signature: a static Check taking two ints and returning a bool, called with
 * the StdCall convention. The CLR resolves and loads each export lazily, on that method's first
 * call, so a missing DLL or entry point surfaces then as DllNotFoundException or
 * EntryPointNotFoundException. With no MarshalAs attribute, the bool return is marshalled as a
 * four-byte Win32 BOOL, so any nonzero native result reads as true.
 */
using System.Runtime.InteropServices;

public class AppKeyXNative01
{
    [DllImport("AppKeyX.dll", EntryPoint = "rucnzrdim", CallingConvention = CallingConvention.StdCall)]
    public static extern bool Check(int x, int y);
}

public class AppKeyXNative02
{
    [DllImport("AppKeyX.dll", EntryPoint = "avahyifjc", CallingConvention = CallingConvention.StdCall)]
    public static extern bool Check(int x, int y);
}

public class AppKeyXNative03
{
    [DllImport("AppKeyX.dll", EntryPoint = "rffdqrnmu", CallingConvention = CallingConvention.StdCall)]
    public static extern bool Check(int x, int y);
}

public class AppKeyXNative04
{
    [DllImport("AppKeyX.dll", EntryPoint = "qaagzwfwl", CallingConvention = CallingConvention.StdCall)]
    public static extern bool Check(int x, int y);
}

public class AppKeyXNative05
{
    [DllImport("AppKeyX.dll", EntryPoint = "vfuxxpgms", CallingConvention = CallingConvention.StdCall)]
    public static extern bool Check(int x, int y);
}

public class AppKeyXNative06
{
    [DllImport("AppKeyX.dll", EntryPoint = "vjoiobsxs", CallingConvention = CallingConvention.StdCall)]
    public static extern bool Check(int x, int y);
}

public class AppKeyXNative07
{
    [DllImport("AppKeyX.dll", EntryPoint = "gvczhmrhu", CallingConvention = CallingConvention.StdCall)]
    public static extern bool Check(int x, int y);
}

public class AppKeyXNative08
{
    [DllImport("AppKeyX.dll", EntryPoint = "ljkbltmxa", CallingConvention = CallingConvention.StdCall)]
    public static extern bool Check(int x, int y);
}

public class AppKeyXNative09
{
    [DllImport("AppKeyX.dll", EntryPoint = "fogynabwq", CallingConvention = CallingConvention.StdCall)]
    public static extern bool Check(int x, int y);
}
