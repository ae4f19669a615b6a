/*
 * Declares static P/Invoke bindings to the native AppKeyX.dll: one returning an int and seven
 * returning a bool, each taking two ints and bound to its own export by name. The library loads on
 * the first call to any of them.
 */
using System.Runtime.InteropServices;

public class AppKeyValueNative
{
    /// <summary>
    /// The export name must match exactly, and StdCall must match the native function's convention,
    /// or the stack is left unbalanced after the call.
    /// </summary>
    [DllImport(@"AppKeyX.dll", EntryPoint = "oqppxhyzh", CallingConvention = CallingConvention.StdCall)]
    public static extern int GetValue(int x, int y);
}

public class AppKeyCheckNative1
{
    /// <summary>
    /// By default a bool return is marshaled as a 4-byte Win32 BOOL, so any nonzero value reads as
    /// true.
    /// </summary>
    [DllImport(@"AppKeyX.dll", EntryPoint = "pekyrmdxe", CallingConvention = CallingConvention.StdCall)]
    public static extern bool Check(int x, int y);
}

public class AppKeyCheckNative2
{
    [DllImport(@"AppKeyX.dll", EntryPoint = "adcdnrlmn", CallingConvention = CallingConvention.StdCall)]
    public static extern bool Check(int x, int y);
}

public class AppKeyCheckNative3
{
    [DllImport(@"AppKeyX.dll", EntryPoint = "zasmstdht", CallingConvention = CallingConvention.StdCall)]
    public static extern bool Check(int x, int y);
}

public class AppKeyCheckNative4
{
    [DllImport(@"AppKeyX.dll", EntryPoint = "ykmbwtgse", CallingConvention = CallingConvention.StdCall)]
    public static extern bool Check(int x, int y);
}

public class AppKeyCheckNative5
{
    [DllImport(@"AppKeyX.dll", EntryPoint = "lkfjnsucx", CallingConvention = CallingConvention.StdCall)]
    public static extern bool Check(int x, int y);
}

public class AppKeyCheckNative6
{
    [DllImport(@"AppKeyX.dll", EntryPoint = "aexhqgmoj", CallingConvention = CallingConvention.StdCall)]
    public static extern bool Check(int x, int y);
}

public class AppKeyCheckNative7
{
    /// <summary>
    /// Same signature as the other checks; only the export name differs.
    /// </summary>
    [DllImport(@"AppKeyX.dll", EntryPoint = "fpvwlbkwi", CallingConvention = CallingConvention.StdCall)]
    public static extern bool Check(int x, int y);
}
