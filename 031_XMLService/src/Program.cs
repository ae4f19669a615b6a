/*
 * Declares static bindings to three functions exported by the native AppKeyX.dll, each found by
 * its export name and called with the stdcall convention.
 */
using System.Runtime.InteropServices;

public class NativePairCheck
{
    [System.Runtime.InteropServices.DllImport("AppKeyX.dll", EntryPoint = "npjldruab", CallingConvention =
        System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern bool Check(int x, int y);
}
public class NativeInitializer
{
    [System.Runtime.InteropServices.DllImport("AppKeyX.dll", EntryPoint = "fjyofrazq", CallingConvention =
        System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern void Initialize();
}
public class NativeVerifier
{
    [System.Runtime.InteropServices.DllImport("AppKeyX.dll", EntryPoint = "fpvwlbkwi", CallingConvention =
        System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern bool Verify(int x, int y);
}
