/*
 * Declares managed entry points into the native AppKeyX.dll, one static extern method per class,
 * each bound to the export named in its EntryPoint with StdCall. Four shapes recur: Check takes
 * two ints and returns bool, Combine takes two ints and returns int, Resolve maps one int to an
 * int, and Run takes and returns nothing. No managed state is kept, and every call goes straight
 * to native code. The library loads on the first call, so a missing AppKeyX.dll shows up then as
 * DllNotFoundException. ErrorList calls NativeKey056.Resolve to compute a dictionary key.
 */
using System.Runtime.InteropServices;

/// <summary>
/// The bool return is marshalled as a 4-byte Win32 BOOL.
/// </summary>
public class NativeKey001
{
	[DllImport("AppKeyX.dll", EntryPoint = "yabqpdasx", CallingConvention = CallingConvention.StdCall)]
	public static extern bool Check(int x, int y);
}

/// <summary>
/// Any nonzero native result reads here as true.
/// </summary>
public class NativeKey002
{
	[DllImport("AppKeyX.dll", EntryPoint = "codctcmub", CallingConvention = CallingConvention.StdCall)]
	public static extern bool Check(int x, int y);
}

/// <summary>
/// Both ints go to the native side by value.
/// </summary>
public class NativeKey003
{
	[DllImport("AppKeyX.dll", EntryPoint = "tajqiwdvg", CallingConvention = CallingConvention.StdCall)]
	public static extern bool Check(int x, int y);
}

/// <summary>
/// A missing export throws EntryPointNotFoundException on the first call.
/// </summary>
public class NativeKey004
{
	[DllImport("AppKeyX.dll", EntryPoint = "taujyzdax", CallingConvention = CallingConvention.StdCall)]
	public static extern bool Check(int x, int y);
}

/// <summary>
/// Returns the native 32-bit result unchanged, with no managed checks.
/// </summary>
public class NativeKey005
{
	[DllImport("AppKeyX.dll", EntryPoint = "vaingpgzm", CallingConvention = CallingConvention.StdCall)]
	public static extern int Combine(int x, int y);
}

/// <summary>
/// No arguments or result, so only native side effects matter.
/// </summary>
public class NativeKey006
{
	[DllImport("AppKeyX.dll", EntryPoint = "bexhazcjh", CallingConvention = CallingConvention.StdCall)]
	public static extern void Run();
}

/// <summary>
/// One int in, one int out, passed straight through from native code.
/// </summary>
public class NativeKey007
{
	[DllImport("AppKeyX.dll", EntryPoint = "bbllbjhff", CallingConvention = CallingConvention.StdCall)]
	public static extern int Resolve(int x);
}

/// <summary>
/// Two ints in by value; the result is not cached here.
/// </summary>
public class NativeKey008
{
	[DllImport("AppKeyX.dll", EntryPoint = "lbshbnhuo", CallingConvention = CallingConvention.StdCall)]
	public static extern int Combine(int x, int y);
}

/// <summary>
/// Runs a native routine whose effects stay inside the library.
/// </summary>
public class NativeKey009
{
	[DllImport("AppKeyX.dll", EntryPoint = "ocpyqvndx", CallingConvention = CallingConvention.StdCall)]
	public static extern void Run();
}

/// <summary>
/// The managed side only forwards x and returns the native value.
/// </summary>
public class NativeKey010
{
	[DllImport("AppKeyX.dll", EntryPoint = "ggrulbyao", CallingConvention = CallingConvention.StdCall)]
	public static extern int Resolve(int x);
}

/// <summary>
/// A zero from the native routine reads as false.
/// </summary>
public class NativeKey011
{
	[DllImport("AppKeyX.dll", EntryPoint = "ixcpjzppw", CallingConvention = CallingConvention.StdCall)]
	public static extern bool Check(int x, int y);
}

/// <summary>
/// Each call crosses into AppKeyX.dll again; nothing is stored.
/// </summary>
public class NativeKey012
{
	[DllImport("AppKeyX.dll", EntryPoint = "sabxieazf", CallingConvention = CallingConvention.StdCall)]
	public static extern int Combine(int x, int y);
}

/// <summary>
/// Argument order matters: x fills the first native parameter.
/// </summary>
public class NativeKey013
{
	[DllImport("AppKeyX.dll", EntryPoint = "neyjyzfam", CallingConvention = CallingConvention.StdCall)]
	public static extern int Combine(int x, int y);
}

/// <summary>
/// The StdCall convention must match the native export.
/// </summary>
public class NativeKey014
{
	[DllImport("AppKeyX.dll", EntryPoint = "yopehbvpv", CallingConvention = CallingConvention.StdCall)]
	public static extern bool Check(int x, int y);
}

/// <summary>
/// Any nonzero native result reads here as true.
/// </summary>
public class NativeKey015
{
	[DllImport("AppKeyX.dll", EntryPoint = "kxlhfqtnh", CallingConvention = CallingConvention.StdCall)]
	public static extern bool Check(int x, int y);
}

/// <summary>
/// Both ints go to the native side by value.
/// </summary>
public class NativeKey016
{
	[DllImport("AppKeyX.dll", EntryPoint = "uomevpvwj", CallingConvention = CallingConvention.StdCall)]
	public static extern bool Check(int x, int y);
}

/// <summary>
/// Returns the native 32-bit result unchanged.
/// </summary>
public class NativeKey017
{
	[DllImport("AppKeyX.dll", EntryPoint = "jtflvwuel", CallingConvention = CallingConvention.StdCall)]
	public static extern int Combine(int x, int y);
}

/// <summary>
/// The bool return is marshalled as a 4-byte Win32 BOOL.
/// </summary>
public class NativeKey018
{
	[DllImport("AppKeyX.dll", EntryPoint = "axwraymsn", CallingConvention = CallingConvention.StdCall)]
	public static extern bool Check(int x, int y);
}

/// <summary>
/// A missing export throws EntryPointNotFoundException when first called.
/// </summary>
public class NativeKey019
{
	[DllImport("AppKeyX.dll", EntryPoint = "bchmidasr", CallingConvention = CallingConvention.StdCall)]
	public static extern bool Check(int x, int y);
}

/// <summary>
/// Forwards one int and returns the native int unchanged.
/// </summary>
public class NativeKey020
{
	[DllImport("AppKeyX.dll", EntryPoint = "ulihbavez", CallingConvention = CallingConvention.StdCall)]
	public static extern int Resolve(int x);
}

/// <summary>
/// Parameterless native call with no value to check.
/// </summary>
public class NativeKey021
{
	[DllImport("AppKeyX.dll", EntryPoint = "fxfbkbjbx", CallingConvention = CallingConvention.StdCall)]
	public static extern void Run();
}

/// <summary>
/// A zero from the native routine reads as false.
/// </summary>
public class NativeKey022
{
	[DllImport("AppKeyX.dll", EntryPoint = "zuzgsiifb", CallingConvention = CallingConvention.StdCall)]
	public static extern bool Check(int x, int y);
}

/// <summary>
/// Two ints in by value, one int out.
/// </summary>
public class NativeKey023
{
	[DllImport("AppKeyX.dll", EntryPoint = "rsgvsjirr", CallingConvention = CallingConvention.StdCall)]
	public static extern int Combine(int x, int y);
}

/// <summary>
/// No arguments or result, so only native side effects matter.
/// </summary>
public class NativeKey024
{
	[DllImport("AppKeyX.dll", EntryPoint = "qihrhybms", CallingConvention = CallingConvention.StdCall)]
	public static extern void Run();
}

/// <summary>
/// Argument order matters: y fills the second native parameter.
/// </summary>
public class NativeKey025
{
	[DllImport("AppKeyX.dll", EntryPoint = "ppxbmczpu", CallingConvention = CallingConvention.StdCall)]
	public static extern bool Check(int x, int y);
}

/// <summary>
/// Runs a native routine whose effects stay inside the library.
/// </summary>
public class NativeKey026
{
	[DllImport("AppKeyX.dll", EntryPoint = "yhnaihtaf", CallingConvention = CallingConvention.StdCall)]
	public static extern void Run();
}

/// <summary>
/// Any nonzero native result reads here as true.
/// </summary>
public class NativeKey027
{
	[DllImport("AppKeyX.dll", EntryPoint = "iufbfteqs", CallingConvention = CallingConvention.StdCall)]
	public static extern bool Check(int x, int y);
}

/// <summary>
/// Both ints go to the native side by value.
/// </summary>
public class NativeKey028
{
	[DllImport("AppKeyX.dll", EntryPoint = "qvsuwdjhb", CallingConvention = CallingConvention.StdCall)]
	public static extern bool Check(int x, int y);
}

/// <summary>
/// Parameterless native call with no value to check.
/// </summary>
public class NativeKey029
{
	[DllImport("AppKeyX.dll", EntryPoint = "lgalkfpnp", CallingConvention = CallingConvention.StdCall)]
	public static extern void Run();
}

/// <summary>
/// The bool return is marshalled as a 4-byte Win32 BOOL.
/// </summary>
public class NativeKey030
{
	[DllImport("AppKeyX.dll", EntryPoint = "ojqguevfo", CallingConvention = CallingConvention.StdCall)]
	public static extern bool Check(int x, int y);
}

/// <summary>
/// A zero from the native routine reads as false.
/// </summary>
public class NativeKey031
{
	[DllImport("AppKeyX.dll", EntryPoint = "kijwjmmiv", CallingConvention = CallingConvention.StdCall)]
	public static extern bool Check(int x, int y);
}

/// <summary>
/// Each call crosses into AppKeyX.dll again; nothing is stored.
/// </summary>
public class NativeKey032
{
	[DllImport("AppKeyX.dll", EntryPoint = "bynkexeif", CallingConvention = CallingConvention.StdCall)]
	public static extern int Combine(int x, int y);
}

/// <summary>
/// A missing export throws EntryPointNotFoundException when first called.
/// </summary>
public class NativeKey033
{
	[DllImport("AppKeyX.dll", EntryPoint = "djzvnrbcx", CallingConvention = CallingConvention.StdCall)]
	public static extern bool Check(int x, int y);
}

/// <summary>
/// Any nonzero native result reads here as true.
/// </summary>
public class NativeKey034
{
	[DllImport("AppKeyX.dll", EntryPoint = "olaprqrab", CallingConvention = CallingConvention.StdCall)]
	public static extern bool Check(int x, int y);
}

/// <summary>
/// No arguments or result, so only native side effects matter.
/// </summary>
public class NativeKey035
{
	[DllImport("AppKeyX.dll", EntryPoint = "ljwoeeozm", CallingConvention = CallingConvention.StdCall)]
	public static extern void Run();
}

/// <summary>
/// Both ints go to the native side by value.
/// </summary>
public class NativeKey036
{
	[DllImport("AppKeyX.dll", EntryPoint = "qslkgxasu", CallingConvention = CallingConvention.StdCall)]
	public static extern bool Check(int x, int y);
}

/// <summary>
/// One int in, one int out, passed straight through from native code.
/// </summary>
public class NativeKey037
{
	[DllImport("AppKeyX.dll", EntryPoint = "klwsjprpb", CallingConvention = CallingConvention.StdCall)]
	public static extern int Resolve(int x);
}

/// <summary>
/// Returns the native 32-bit result unchanged.
/// </summary>
public class NativeKey038
{
	[DllImport("AppKeyX.dll", EntryPoint = "hrvrkoojg", CallingConvention = CallingConvention.StdCall)]
	public static extern int Combine(int x, int y);
}

/// <summary>
/// The StdCall convention must match the native export.
/// </summary>
public class NativeKey039
{
	[DllImport("AppKeyX.dll", EntryPoint = "knkgcmwhu", CallingConvention = CallingConvention.StdCall)]
	public static extern bool Check(int x, int y);
}

/// <summary>
/// Two ints in by value; the result is not cached here.
/// </summary>
public class NativeKey040
{
	[DllImport("AppKeyX.dll", EntryPoint = "kbrpclahj", CallingConvention = CallingConvention.StdCall)]
	public static extern int Combine(int x, int y);
}

/// <summary>
/// A zero from the native routine reads as false.
/// </summary>
public class NativeKey041
{
	[DllImport("AppKeyX.dll", EntryPoint = "wkeskmxnx", CallingConvention = CallingConvention.StdCall)]
	public static extern bool Check(int x, int y);
}

/// <summary>
/// Any nonzero native result reads here as true.
/// </summary>
public class NativeKey042
{
	[DllImport("AppKeyX.dll", EntryPoint = "falaonbar", CallingConvention = CallingConvention.StdCall)]
	public static extern bool Check(int x, int y);
}

/// <summary>
/// The bool return is marshalled as a 4-byte Win32 BOOL.
/// </summary>
public class NativeKey043
{
	[DllImport("AppKeyX.dll", EntryPoint = "nouseawpy", CallingConvention = CallingConvention.StdCall)]
	public static extern bool Check(int x, int y);
}

/// <summary>
/// Both ints go to the native side by value.
/// </summary>
public class NativeKey044
{
	[DllImport("AppKeyX.dll", EntryPoint = "ujylucatl", CallingConvention = CallingConvention.StdCall)]
	public static extern bool Check(int x, int y);
}

/// <summary>
/// Argument order matters: x fills the first native parameter.
/// </summary>
public class NativeKey045
{
	[DllImport("AppKeyX.dll", EntryPoint = "hgjfbnbac", CallingConvention = CallingConvention.StdCall)]
	public static extern bool Check(int x, int y);
}

/// <summary>
/// A missing export throws EntryPointNotFoundException when first called.
/// </summary>
public class NativeKey046
{
	[DllImport("AppKeyX.dll", EntryPoint = "oahgccxih", CallingConvention = CallingConvention.StdCall)]
	public static extern bool Check(int x, int y);
}

/// <summary>
/// Any nonzero native result reads here as true.
/// </summary>
public class NativeKey047
{
	[DllImport("AppKeyX.dll", EntryPoint = "vhvyxhmyg", CallingConvention = CallingConvention.StdCall)]
	public static extern bool Check(int x, int y);
}

/// <summary>
/// A zero from the native routine reads as false.
/// </summary>
public class NativeKey048
{
	[DllImport("AppKeyX.dll", EntryPoint = "adpibdgsi", CallingConvention = CallingConvention.StdCall)]
	public static extern bool Check(int x, int y);
}

/// <summary>
/// The bool return is marshalled as a 4-byte Win32 BOOL.
/// </summary>
public class NativeKey049
{
	[DllImport("AppKeyX.dll", EntryPoint = "ogcbvdoud", CallingConvention = CallingConvention.StdCall)]
	public static extern bool Check(int x, int y);
}

/// <summary>
/// Returns the native 32-bit result unchanged.
/// </summary>
public class NativeKey050
{
	[DllImport("AppKeyX.dll", EntryPoint = "hxvbsugtp", CallingConvention = CallingConvention.StdCall)]
	public static extern int Combine(int x, int y);
}

/// <summary>
/// Runs a native routine whose effects stay inside the library.
/// </summary>
public class NativeKey051
{
	[DllImport("AppKeyX.dll", EntryPoint = "elwxpdkze", CallingConvention = CallingConvention.StdCall)]
	public static extern void Run();
}

/// <summary>
/// Each call crosses into AppKeyX.dll again; nothing is stored.
/// </summary>
public class NativeKey052
{
	[DllImport("AppKeyX.dll", EntryPoint = "gjcoxmhcb", CallingConvention = CallingConvention.StdCall)]
	public static extern int Combine(int x, int y);
}

/// <summary>
/// Both ints go to the native side by value.
/// </summary>
public class NativeKey053
{
	[DllImport("AppKeyX.dll", EntryPoint = "kmgbibecp", CallingConvention = CallingConvention.StdCall)]
	public static extern bool Check(int x, int y);
}

/// <summary>
/// Any nonzero native result reads here as true.
/// </summary>
public class NativeKey054
{
	[DllImport("AppKeyX.dll", EntryPoint = "gafmmzdet", CallingConvention = CallingConvention.StdCall)]
	public static extern bool Check(int x, int y);
}

/// <summary>
/// Parameterless native call with no value to check.
/// </summary>
public class NativeKey055
{
	[DllImport("AppKeyX.dll", EntryPoint = "dyupswzha", CallingConvention = CallingConvention.StdCall)]
	public static extern void Run();
}

/// <summary>
/// ErrorList passes a fixed int here and uses the returned int as a dictionary key.
/// </summary>
public class NativeKey056
{
	[DllImport("AppKeyX.dll", EntryPoint = "ztopjsrwa", CallingConvention = CallingConvention.StdCall)]
	public static extern int Resolve(int x);
}

/// <summary>
/// Forwards one int and returns the native int unchanged.
/// </summary>
public class NativeKey057
{
	[DllImport("AppKeyX.dll", EntryPoint = "cvghyngyd", CallingConvention = CallingConvention.StdCall)]
	public static extern int Resolve(int x);
}

/// <summary>
/// Two ints in by value, one int out.
/// </summary>
public class NativeKey058
{
	[DllImport("AppKeyX.dll", EntryPoint = "fhuzrdaxx", CallingConvention = CallingConvention.StdCall)]
	public static extern int Combine(int x, int y);
}

/// <summary>
/// Returns the native 32-bit result unchanged.
/// </summary>
public class NativeKey059
{
	[DllImport("AppKeyX.dll", EntryPoint = "rqdfjcujd", CallingConvention = CallingConvention.StdCall)]
	public static extern int Combine(int x, int y);
}

/// <summary>
/// A zero from the native routine reads as false.
/// </summary>
public class NativeKey060
{
	[DllImport("AppKeyX.dll", EntryPoint = "hntyveofx", CallingConvention = CallingConvention.StdCall)]
	public static extern bool Check(int x, int y);
}

/// <summary>
/// No arguments or result, so only native side effects matter.
/// </summary>
public class NativeKey061
{
	[DllImport("AppKeyX.dll", EntryPoint = "ivaeiqdwv", CallingConvention = CallingConvention.StdCall)]
	public static extern void Run();
}

/// <summary>
/// Runs a native routine whose effects stay inside the library.
/// </summary>
public class NativeKey062
{
	[DllImport("AppKeyX.dll", EntryPoint = "ezbnhptnt", CallingConvention = CallingConvention.StdCall)]
	public static extern void Run();
}

/// <summary>
/// The bool return is marshalled as a 4-byte Win32 BOOL.
/// </summary>
public class NativeKey063
{
	[DllImport("AppKeyX.dll", EntryPoint = "nsxbofkcg", CallingConvention = CallingConvention.StdCall)]
	public static extern bool Check(int x, int y);
}

/// <summary>
/// Both ints go to the native side by value.
/// </summary>
public class NativeKey064
{
	[DllImport("AppKeyX.dll", EntryPoint = "tsohomyaf", CallingConvention = CallingConvention.StdCall)]
	public static extern bool Check(int x, int y);
}

/// <summary>
/// Any nonzero native result reads here as true.
/// </summary>
public class NativeKey065
{
	[DllImport("AppKeyX.dll", EntryPoint = "yuijrpflc", CallingConvention = CallingConvention.StdCall)]
	public static extern bool Check(int x, int y);
}

/// <summary>
/// A missing export throws EntryPointNotFoundException when first called.
/// </summary>
public class NativeKey066
{
	[DllImport("AppKeyX.dll", EntryPoint = "kuheasasq", CallingConvention = CallingConvention.StdCall)]
	public static extern bool Check(int x, int y);
}

/// <summary>
/// Argument order matters: y fills the second native parameter.
/// </summary>
public class NativeKey067
{
	[DllImport("AppKeyX.dll", EntryPoint = "ecwcwoyht", CallingConvention = CallingConvention.StdCall)]
	public static extern bool Check(int x, int y);
}

/// <summary>
/// Each call crosses into AppKeyX.dll again; nothing is stored.
/// </summary>
public class NativeKey068
{
	[DllImport("AppKeyX.dll", EntryPoint = "iltlbueae", CallingConvention = CallingConvention.StdCall)]
	public static extern int Combine(int x, int y);
}

/// <summary>
/// A zero from the native routine reads as false.
/// </summary>
public class NativeKey069
{
	[DllImport("AppKeyX.dll", EntryPoint = "yeqgqbjkl", CallingConvention = CallingConvention.StdCall)]
	public static extern bool Check(int x, int y);
}

/// <summary>
/// The StdCall convention must match the native export.
/// </summary>
public class NativeKey070
{
	[DllImport("AppKeyX.dll", EntryPoint = "nxmsepdfd", CallingConvention = CallingConvention.StdCall)]
	public static extern bool Check(int x, int y);
}

/// <summary>
/// Any nonzero native result reads here as true.
/// </summary>
public class NativeKey071
{
	[DllImport("AppKeyX.dll", EntryPoint = "keoczuvae", CallingConvention = CallingConvention.StdCall)]
	public static extern bool Check(int x, int y);
}

/// <summary>
/// One int in, one int out, passed straight through from native code.
/// </summary>
public class NativeKey072
{
	[DllImport("AppKeyX.dll", EntryPoint = "rhjtxcryb", CallingConvention = CallingConvention.StdCall)]
	public static extern int Resolve(int x);
}

/// <summary>
/// Both ints go to the native side by value.
/// </summary>
public class NativeKey073
{
	[DllImport("AppKeyX.dll", EntryPoint = "nwcbtatuw", CallingConvention = CallingConvention.StdCall)]
	public static extern bool Check(int x, int y);
}

/// <summary>
/// The bool return is marshalled as a 4-byte Win32 BOOL.
/// </summary>
public class NativeKey074
{
	[DllImport("AppKeyX.dll", EntryPoint = "ygrqukoks", CallingConvention = CallingConvention.StdCall)]
	public static extern bool Check(int x, int y);
}

/// <summary>
/// A zero from the native routine reads as false.
/// </summary>
public class NativeKey075
{
	[DllImport("AppKeyX.dll", EntryPoint = "madpykxfi", CallingConvention = CallingConvention.StdCall)]
	public static extern bool Check(int x, int y);
}

/// <summary>
/// Any nonzero native result reads here as true.
/// </summary>
public class NativeKey076
{
	[DllImport("AppKeyX.dll", EntryPoint = "pecocicha", CallingConvention = CallingConvention.StdCall)]
	public static extern bool Check(int x, int y);
}

/// <summary>
/// Two ints in by value; the result is not cached here.
/// </summary>
public class NativeKey077
{
	[DllImport("AppKeyX.dll", EntryPoint = "bqxsasjys", CallingConvention = CallingConvention.StdCall)]
	public static extern int Combine(int x, int y);
}

/// <summary>
/// A missing export throws EntryPointNotFoundException when first called.
/// </summary>
public class NativeKey078
{
	[DllImport("AppKeyX.dll", EntryPoint = "gtbuforkc", CallingConvention = CallingConvention.StdCall)]
	public static extern bool Check(int x, int y);
}

/// <summary>
/// Both ints go to the native side by value.
/// </summary>
public class NativeKey079
{
	[DllImport("AppKeyX.dll", EntryPoint = "pceebmyyk", CallingConvention = CallingConvention.StdCall)]
	public static extern bool Check(int x, int y);
}

/// <summary>
/// Argument order matters: x fills the first native parameter.
/// </summary>
public class NativeKey080
{
	[DllImport("AppKeyX.dll", EntryPoint = "evjrmwedw", CallingConvention = CallingConvention.StdCall)]
	public static extern bool Check(int x, int y);
}

/// <summary>
/// Returns the native 32-bit result unchanged.
/// </summary>
public class NativeKey081
{
	[DllImport("AppKeyX.dll", EntryPoint = "dfheovafn", CallingConvention = CallingConvention.StdCall)]
	public static extern int Combine(int x, int y);
}

/// <summary>
/// Each call crosses into AppKeyX.dll again; nothing is stored.
/// </summary>
public class NativeKey082
{
	[DllImport("AppKeyX.dll", EntryPoint = "pybchmmua", CallingConvention = CallingConvention.StdCall)]
	public static extern int Combine(int x, int y);
}

/// <summary>
/// The bool return is marshalled as a 4-byte Win32 BOOL.
/// </summary>
public class NativeKey083
{
	[DllImport("AppKeyX.dll", EntryPoint = "tlvxqagvj", CallingConvention = CallingConvention.StdCall)]
	public static extern bool Check(int x, int y);
}

/// <summary>
/// A zero from the native routine reads as false.
/// </summary>
public class NativeKey084
{
	[DllImport("AppKeyX.dll", EntryPoint = "qyrjavxvo", CallingConvention = CallingConvention.StdCall)]
	public static extern bool Check(int x, int y);
}

/// <summary>
/// Any nonzero native result reads here as true.
/// </summary>
public class NativeKey085
{
	[DllImport("AppKeyX.dll", EntryPoint = "zclqwbcbz", CallingConvention = CallingConvention.StdCall)]
	public static extern bool Check(int x, int y);
}

/// <summary>
/// Parameterless native call with no value to check.
/// </summary>
public class NativeKey086
{
	[DllImport("AppKeyX.dll", EntryPoint = "llxceaqpf", CallingConvention = CallingConvention.StdCall)]
	public static extern void Run();
}

/// <summary>
/// Two ints in by value, one int out.
/// </summary>
public class NativeKey087
{
	[DllImport("AppKeyX.dll", EntryPoint = "havtikwwm", CallingConvention = CallingConvention.StdCall)]
	public static extern int Combine(int x, int y);
}

/// <summary>
/// Both ints go to the native side by value.
/// </summary>
public class NativeKey088
{
	[DllImport("AppKeyX.dll", EntryPoint = "whwuffpih", CallingConvention = CallingConvention.StdCall)]
	public static extern bool Check(int x, int y);
}

/// <summary>
/// Forwards one int and returns the native int unchanged.
/// </summary>
public class NativeKey089
{
	[DllImport("AppKeyX.dll", EntryPoint = "fcgpgfnpb", CallingConvention = CallingConvention.StdCall)]
	public static extern int Resolve(int x);
}

/// <summary>
/// The StdCall convention must match the native export.
/// </summary>
public class NativeKey090
{
	[DllImport("AppKeyX.dll", EntryPoint = "tdmbrayzb", CallingConvention = CallingConvention.StdCall)]
	public static extern bool Check(int x, int y);
}

/// <summary>
/// Any nonzero native result reads here as true.
/// </summary>
public class NativeKey091
{
	[DllImport("AppKeyX.dll", EntryPoint = "jfwzqvuta", CallingConvention = CallingConvention.StdCall)]
	public static extern bool Check(int x, int y);
}

/// <summary>
/// A zero from the native routine reads as false.
/// </summary>
public class NativeKey092
{
	[DllImport("AppKeyX.dll", EntryPoint = "difcnbvng", CallingConvention = CallingConvention.StdCall)]
	public static extern bool Check(int x, int y);
}

/// <summary>
/// Returns the native 32-bit result unchanged.
/// </summary>
public class NativeKey093
{
	[DllImport("AppKeyX.dll", EntryPoint = "hypbrkyrd", CallingConvention = CallingConvention.StdCall)]
	public static extern int Combine(int x, int y);
}

/// <summary>
/// The bool return is marshalled as a 4-byte Win32 BOOL.
/// </summary>
public class NativeKey094
{
	[DllImport("AppKeyX.dll", EntryPoint = "myhtwvngq", CallingConvention = CallingConvention.StdCall)]
	public static extern bool Check(int x, int y);
}

/// <summary>
/// A missing export throws EntryPointNotFoundException when first called.
/// </summary>
public class NativeKey095
{
	[DllImport("AppKeyX.dll", EntryPoint = "hknrnsfrd", CallingConvention = CallingConvention.StdCall)]
	public static extern bool Check(int x, int y);
}

/// <summary>
/// One int in, one int out, passed straight through from native code.
/// </summary>
public class NativeKey096
{
	[DllImport("AppKeyX.dll", EntryPoint = "ptufntlqk", CallingConvention = CallingConvention.StdCall)]
	public static extern int Resolve(int x);
}

/// <summary>
/// Both ints go to the native side by value.
/// </summary>
public class NativeKey097
{
	[DllImport("AppKeyX.dll", EntryPoint = "ikqwjebvc", CallingConvention = CallingConvention.StdCall)]
	public static extern bool Check(int x, int y);
}

/// <summary>
/// Forwards one int and returns the native int unchanged.
/// </summary>
public class NativeKey098
{
	[DllImport("AppKeyX.dll", EntryPoint = "beseeeywc", CallingConvention = CallingConvention.StdCall)]
	public static extern int Resolve(int x);
}

/// <summary>
/// Each call crosses into AppKeyX.dll again; nothing is stored.
/// </summary>
public class NativeKey099
{
	[DllImport("AppKeyX.dll", EntryPoint = "qxbxbvprv", CallingConvention = CallingConvention.StdCall)]
	public static extern int Combine(int x, int y);
}

/// <summary>
/// Any nonzero native result reads here as true.
/// </summary>
public class NativeKey100
{
	[DllImport("AppKeyX.dll", EntryPoint = "lxohdilpg", CallingConvention = CallingConvention.StdCall)]
	public static extern bool Check(int x, int y);
}

/// <summary>
/// No arguments or result, so only native side effects matter.
/// </summary>
public class NativeKey101
{
	[DllImport("AppKeyX.dll", EntryPoint = "tqslgemjg", CallingConvention = CallingConvention.StdCall)]
	public static extern void Run();
}

/// <summary>
/// Two ints in by value; the result is not cached here.
/// </summary>
public class NativeKey102
{
	[DllImport("AppKeyX.dll", EntryPoint = "lgbkehlui", CallingConvention = CallingConvention.StdCall)]
	public static extern int Combine(int x, int y);
}

/// <summary>
/// A zero from the native routine reads as false.
/// </summary>
public class NativeKey103
{
	[DllImport("AppKeyX.dll", EntryPoint = "igjphfxet", CallingConvention = CallingConvention.StdCall)]
	public static extern bool Check(int x, int y);
}
