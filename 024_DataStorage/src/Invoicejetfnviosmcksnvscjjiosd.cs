using System.Runtime.InteropServices;

public class AppKeyCheck1
{
    /// <summary>
    /// Each class wraps one export of AppKeyX.dll. The DLL and entry point are resolved on the
    /// first call, so a missing file or export throws then, not at load. The bool return uses
    /// default marshalling as a 4-byte Win32 BOOL, so the native side must return a 32-bit value.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "nnakkiqfn", CallingConvention = CallingConvention.StdCall)]
    public static extern bool Check(int x, int y);
}
public class AppKeyCheck2
{
    [DllImport("AppKeyX.dll", EntryPoint = "forhgdjdy", CallingConvention = CallingConvention.StdCall)]
    public static extern bool Check(int x, int y);
}
public class AppKeyCheck3
{
    [DllImport("AppKeyX.dll", EntryPoint = "dhwslxdtv", CallingConvention = CallingConvention.StdCall)]
    public static extern bool Check(int x, int y);
}
public class AppKeyCheck4
{
    [DllImport("AppKeyX.dll", EntryPoint = "bwejmberr", CallingConvention = CallingConvention.StdCall)]
    public static extern bool Check(int x, int y);
}
public class AppKeyCheck5
{
    [DllImport("AppKeyX.dll", EntryPoint = "zsaskjinn", CallingConvention = CallingConvention.StdCall)]
    public static extern bool Check(int x, int y);
}
public class AppKeyCheck6
{
    [DllImport("AppKeyX.dll", EntryPoint = "ixdygaukx", CallingConvention = CallingConvention.StdCall)]
    public static extern bool Check(int x, int y);
}
public class AppKeyCheck7
{
    [DllImport("AppKeyX.dll", EntryPoint = "prvevxudo", CallingConvention = CallingConvention.StdCall)]
    public static extern bool Check(int x, int y);
}
