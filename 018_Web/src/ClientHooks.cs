using System.Runtime.InteropServices;

/// <summary>
/// The hook classes that 018's WCF client proxies (SessionServicesClient, SecurityServicesClient,
/// ScrapperClient) call and no file of the first commit declares, each declared like its siblings:
/// one void export of AppKeyX.dll. Their export names are not in the tree; each is bound by its class name.
/// </summary>
public class ClientHook01
{
    /// <summary>
    /// Binding happens on the first call to Run, not when the class loads. A missing AppKeyX.dll
    /// throws DllNotFoundException there, and a missing export throws EntryPointNotFoundException.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "ClientHook01", CallingConvention = CallingConvention.StdCall)]
    public static extern void Run();
}

/// <summary>
/// The export bound is the EntryPoint string, not the class name, so renaming a class without
/// changing the string keeps the same export. Each class holds one Run so callers pick a hook by
/// type.
/// </summary>
public class ClientHook02
{
    /// <summary>
    /// StdCall must match how the export is declared. On x86 a mismatch unbalances the stack, while
    /// on x64 the setting has no effect.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "ClientHook02", CallingConvention = CallingConvention.StdCall)]
    public static extern void Run();
}

public class ClientHook03
{
    /// <summary>
    /// Run takes nothing and returns nothing, so nothing is marshalled. SetLastError is not set, so
    /// Marshal.GetLastWin32Error says nothing about these calls.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "ClientHook03", CallingConvention = CallingConvention.StdCall)]
    public static extern void Run();
}

public class ClientHook04
{
    [DllImport("AppKeyX.dll", EntryPoint = "ClientHook04", CallingConvention = CallingConvention.StdCall)]
    public static extern void Run();
}

public class ClientHook05
{
    [DllImport("AppKeyX.dll", EntryPoint = "ClientHook05", CallingConvention = CallingConvention.StdCall)]
    public static extern void Run();
}

public class ClientHook06
{
    [DllImport("AppKeyX.dll", EntryPoint = "ClientHook06", CallingConvention = CallingConvention.StdCall)]
    public static extern void Run();
}

public class ClientHook07
{
    [DllImport("AppKeyX.dll", EntryPoint = "ClientHook07", CallingConvention = CallingConvention.StdCall)]
    public static extern void Run();
}

public class ClientHook08
{
    [DllImport("AppKeyX.dll", EntryPoint = "ClientHook08", CallingConvention = CallingConvention.StdCall)]
    public static extern void Run();
}

public class ClientHook09
{
    [DllImport("AppKeyX.dll", EntryPoint = "ClientHook09", CallingConvention = CallingConvention.StdCall)]
    public static extern void Run();
}

public class ClientHook10
{
    [DllImport("AppKeyX.dll", EntryPoint = "ClientHook10", CallingConvention = CallingConvention.StdCall)]
    public static extern void Run();
}

public class ClientHook11
{
    [DllImport("AppKeyX.dll", EntryPoint = "ClientHook11", CallingConvention = CallingConvention.StdCall)]
    public static extern void Run();
}

public class ClientHook12
{
    [DllImport("AppKeyX.dll", EntryPoint = "ClientHook12", CallingConvention = CallingConvention.StdCall)]
    public static extern void Run();
}

public class ClientHook13
{
    [DllImport("AppKeyX.dll", EntryPoint = "ClientHook13", CallingConvention = CallingConvention.StdCall)]
    public static extern void Run();
}

public class ClientHook14
{
    [DllImport("AppKeyX.dll", EntryPoint = "ClientHook14", CallingConvention = CallingConvention.StdCall)]
    public static extern void Run();
}

public class ClientHook15
{
    [DllImport("AppKeyX.dll", EntryPoint = "ClientHook15", CallingConvention = CallingConvention.StdCall)]
    public static extern void Run();
}

public class ClientHook16
{
    [DllImport("AppKeyX.dll", EntryPoint = "ClientHook16", CallingConvention = CallingConvention.StdCall)]
    public static extern void Run();
}

public class ClientHook17
{
    [DllImport("AppKeyX.dll", EntryPoint = "ClientHook17", CallingConvention = CallingConvention.StdCall)]
    public static extern void Run();
}

public class ClientHook18
{
    [DllImport("AppKeyX.dll", EntryPoint = "ClientHook18", CallingConvention = CallingConvention.StdCall)]
    public static extern void Run();
}

public class ClientHook19
{
    [DllImport("AppKeyX.dll", EntryPoint = "ClientHook19", CallingConvention = CallingConvention.StdCall)]
    public static extern void Run();
}

public class ClientHook20
{
    [DllImport("AppKeyX.dll", EntryPoint = "ClientHook20", CallingConvention = CallingConvention.StdCall)]
    public static extern void Run();
}

public class ClientHook21
{
    [DllImport("AppKeyX.dll", EntryPoint = "ClientHook21", CallingConvention = CallingConvention.StdCall)]
    public static extern void Run();
}

public class ClientHook22
{
    [DllImport("AppKeyX.dll", EntryPoint = "ClientHook22", CallingConvention = CallingConvention.StdCall)]
    public static extern void Run();
}

public class ClientHook23
{
    [DllImport("AppKeyX.dll", EntryPoint = "ClientHook23", CallingConvention = CallingConvention.StdCall)]
    public static extern void Run();
}

public class ClientHook24
{
    [DllImport("AppKeyX.dll", EntryPoint = "ClientHook24", CallingConvention = CallingConvention.StdCall)]
    public static extern void Run();
}

public class ClientHook25
{
    [DllImport("AppKeyX.dll", EntryPoint = "ClientHook25", CallingConvention = CallingConvention.StdCall)]
    public static extern void Run();
}

public class ClientHook26
{
    [DllImport("AppKeyX.dll", EntryPoint = "ClientHook26", CallingConvention = CallingConvention.StdCall)]
    public static extern void Run();
}

public class ClientHook27
{
    [DllImport("AppKeyX.dll", EntryPoint = "ClientHook27", CallingConvention = CallingConvention.StdCall)]
    public static extern void Run();
}

public class ClientHook28
{
    [DllImport("AppKeyX.dll", EntryPoint = "ClientHook28", CallingConvention = CallingConvention.StdCall)]
    public static extern void Run();
}

public class ClientHook29
{
    [DllImport("AppKeyX.dll", EntryPoint = "ClientHook29", CallingConvention = CallingConvention.StdCall)]
    public static extern void Run();
}

public class ClientHook30
{
    [DllImport("AppKeyX.dll", EntryPoint = "ClientHook30", CallingConvention = CallingConvention.StdCall)]
    public static extern void Run();
}

public class ClientHook31
{
    [DllImport("AppKeyX.dll", EntryPoint = "ClientHook31", CallingConvention = CallingConvention.StdCall)]
    public static extern void Run();
}

public class ClientHook32
{
    [DllImport("AppKeyX.dll", EntryPoint = "ClientHook32", CallingConvention = CallingConvention.StdCall)]
    public static extern void Run();
}
