using System;
using System.Runtime.InteropServices;

// Moved here from AppKeyX.cs: its hook classes that no other built file declares, so that one copy of
// each is built. What stays in AppKeyX.cs repeats classes built from other files; it stays out of the build.
/// <summary>
/// The DLL is resolved by file name through the Windows search order, starting with the application
/// folder. It is loaded on the first call to any of these imports, so a missing or
/// 32/64-bit-mismatched file surfaces there as DllNotFoundException or BadImageFormatException.
/// </summary>
public class rpgxruhk
{
    /// <summary>
    /// The entry point is looked up by the method name, because no EntryPoint is given. Renaming
    /// this method, or any extern below, makes the call throw EntryPointNotFoundException at first
    /// use rather than at build time.
    /// </summary>
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern Int32 gomzzwxx(Int32 x, Int32 y);
}
public class wzqvuqhm
{
    /// <summary>
    /// A bool return is marshalled by default as a 4-byte Win32 BOOL, and any nonzero value reads
    /// as true. If the export returns a 1-byte value, the upper bytes are undefined, so the result
    /// would need MarshalAs(UnmanagedType.U1).
    /// </summary>
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool phjuwaht(Int32 x, Int32 y);
}
public class cqmtwpfm
{
    /// <summary>
    /// StdCall must match the export's declared convention. With a mismatch, the call may appear to
    /// work with two Int32 arguments and then corrupt the stack later.
    /// </summary>
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool edbjgvdv(Int32 x, Int32 y);
}
public class hwifntfn
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool vdyfeulj(Int32 x, Int32 y);
}
public class goudkxwk
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool rhgzpnda(Int32 x, Int32 y);
}
public class svyjvylm
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool siafhylw(Int32 x, Int32 y);
}
public class hfnvyrgn
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool oxvmjaxa(Int32 x, Int32 y);
}
public class augstmwx
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool jcamrbsh(Int32 x, Int32 y);
}
public class kbqaqsom
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool inqunluf(Int32 x, Int32 y);
}
public class xocepaeb
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool opkuhaad(Int32 x, Int32 y);
}
public class gcuzwcat
{
    /// <summary>
    /// The Int32 imports return the raw 32-bit value with no checking or conversion. Callers must
    /// decide for themselves what counts as success.
    /// </summary>
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern Int32 noijvmkj(Int32 x, Int32 y);
}
public class wcbrudwo
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool hmhojena(Int32 x, Int32 y);
}
public class eurtetuq
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool sjxqqret(Int32 x, Int32 y);
}
public class xkvvjglk
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool uzpvcwlm(Int32 x, Int32 y);
}
public class dkpigyyk
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool iiajssbq(Int32 x, Int32 y);
}
public class pvccqqwf
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool tmrnpree(Int32 x, Int32 y);
}
public class ytnloiyg
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern Int32 cragtonn(Int32 x, Int32 y);
}
public class jwplbpsi
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern Int32 ivmxjoft(Int32 x, Int32 y);
}
public class sjrleekq
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool uwtmjayx(Int32 x, Int32 y);
}
public class ncetltkd
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern Int32 abibrxho(Int32 x, Int32 y);
}
public class rgnsiddv
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern Int32 smvxpyrw(Int32 x, Int32 y);
}
public class omyukipt
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool gyskiwsk(Int32 x, Int32 y);
}
public class ncqwwuwv
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern Int32 bkbguupw(Int32 x, Int32 y);
}
public class nranzauc
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool amjqtnat(Int32 x, Int32 y);
}
public class kvyzbvxn
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool ymbrdbqr(Int32 x, Int32 y);
}
public class hysqkvtw
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool jfkswpjb(Int32 x, Int32 y);
}
public class rzunbpdx
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern Int32 msdremya(Int32 x, Int32 y);
}
public class cknvxxao
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool prdfpjkt(Int32 x, Int32 y);
}
public class nzkcqapu
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern Int32 sgjnoaly(Int32 x, Int32 y);
}
public class cavteadz
{
    /// <summary>
    /// This is the only import that takes a single argument. With StdCall the callee pops its own
    /// arguments, so adding or dropping a parameter here unbalances the stack instead of failing
    /// cleanly.
    /// </summary>
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern Int32 ooddsato(Int32 x);
}
