/*
 * Declares nine static P/Invoke entry points into the native AppKeyX.dll, each in its own class,
 * each taking two 32-bit integers with the stdcall convention. The runtime loads the library on
 * the first call, so a missing DLL raises DllNotFoundException there.
 */
using System.Runtime.InteropServices;

public class dsmstmlkl
{
    /// <summary>
    /// The bool return is marshaled by default as a 4-byte Win32 BOOL, so any nonzero native result
    /// reads as true.
    /// </summary>
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)] public static extern bool ahzxkxzif(int x, int y);
}
public class gtsqufhmd
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)] public static extern bool xlpyoowrn(int x, int y);
}
public class kozrmrzxq
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)] public static extern bool swvkhndnj(int x, int y);
}
public class oyoalzudm
{
    /// <summary>
    /// Unlike the other eight, this entry point returns the native int as is.
    /// </summary>
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)] public static extern int pexgtnnty(int x, int y);
}
public class sijwzokin
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)] public static extern bool vfuxxpgms(int x, int y);
}
public class uebpctvfo
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)] public static extern bool gvczhmrhu(int x, int y);
}
public class xyyfrxvtt
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)] public static extern bool igsujkdzp(int x, int y);
}
public class zfbuttyhf
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)] public static extern bool ljkbltmxa(int x, int y);
}
public class zjqiqkjnp
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)] public static extern bool rspwbanys(int x, int y);
}
