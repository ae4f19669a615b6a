/*
 * Declares twenty-five static entry points into the native AppKeyX.dll, one per class, each taking
 * two int arguments by the StdCall convention. Every wrapper has the same name and signature,
 * Call(int, int), so each needs its own class, and a caller picks an export by picking the class.
 * The library is loaded on the first call to any wrapper. A missing file or export raises
 * DllNotFoundException or EntryPointNotFoundException at that call, not at startup.
 */
using System.Runtime.InteropServices;

public class AppKeyXCall01
{
	/// <summary>
	/// EntryPoint must match the exported name exactly, because the C# method name Call is not used
	/// for the lookup. The bool return is marshalled as a four-byte Win32 BOOL, so any nonzero
	/// native result reads as true.
	/// </summary>
	[DllImport("AppKeyX.dll", EntryPoint = "taujyzdax", CallingConvention = CallingConvention.StdCall)]
	public static extern bool Call(int x, int y);
}
public class AppKeyXCall02
{
	/// <summary>
	/// With StdCall the native side pops its own arguments. In a 32-bit process, a mismatch with
	/// the export's real convention corrupts the stack, while 64-bit Windows has a single
	/// convention and ignores this setting.
	/// </summary>
	[DllImport("AppKeyX.dll", EntryPoint = "xajwazlxy", CallingConvention = CallingConvention.StdCall)]
	public static extern bool Call(int x, int y);
}
public class AppKeyXCall03
{
	[DllImport("AppKeyX.dll", EntryPoint = "ygrqukoks", CallingConvention = CallingConvention.StdCall)]
	public static extern bool Call(int x, int y);
}
public class AppKeyXCall04
{
	[DllImport("AppKeyX.dll", EntryPoint = "gtbuforkc", CallingConvention = CallingConvention.StdCall)]
	public static extern bool Call(int x, int y);
}
public class AppKeyXCall05
{
	[DllImport("AppKeyX.dll", EntryPoint = "bhvixvahc", CallingConvention = CallingConvention.StdCall)]
	public static extern bool Call(int x, int y);
}
public class AppKeyXCall06
{
	[DllImport("AppKeyX.dll", EntryPoint = "ovkftlnxu", CallingConvention = CallingConvention.StdCall)]
	public static extern bool Call(int x, int y);
}
public class AppKeyXCall07
{
	[DllImport("AppKeyX.dll", EntryPoint = "ofxyutrba", CallingConvention = CallingConvention.StdCall)]
	public static extern bool Call(int x, int y);
}
public class AppKeyXCall08
{
	[DllImport("AppKeyX.dll", EntryPoint = "tkuvvdrrx", CallingConvention = CallingConvention.StdCall)]
	public static extern bool Call(int x, int y);
}
public class AppKeyXCall09
{
	[DllImport("AppKeyX.dll", EntryPoint = "qptoqxfjj", CallingConvention = CallingConvention.StdCall)]
	public static extern bool Call(int x, int y);
}
public class AppKeyXCall10
{
	[DllImport("AppKeyX.dll", EntryPoint = "bbcykcrar", CallingConvention = CallingConvention.StdCall)]
	public static extern bool Call(int x, int y);
}
public class AppKeyXCall11
{
	[DllImport("AppKeyX.dll", EntryPoint = "zuydquncy", CallingConvention = CallingConvention.StdCall)]
	public static extern bool Call(int x, int y);
}
public class AppKeyXCall12
{
	[DllImport("AppKeyX.dll", EntryPoint = "uxxddxwiu", CallingConvention = CallingConvention.StdCall)]
	public static extern bool Call(int x, int y);
}
public class AppKeyXCall13
{
	[DllImport("AppKeyX.dll", EntryPoint = "xqjjgfnoa", CallingConvention = CallingConvention.StdCall)]
	public static extern bool Call(int x, int y);
}
public class AppKeyXCall14
{
	[DllImport("AppKeyX.dll", EntryPoint = "qwhqbdhvt", CallingConvention = CallingConvention.StdCall)]
	public static extern bool Call(int x, int y);
}
public class AppKeyXCall15
{
	[DllImport("AppKeyX.dll", EntryPoint = "skqxvyrsv", CallingConvention = CallingConvention.StdCall)]
	public static extern bool Call(int x, int y);
}
public class AppKeyXCall16
{
	[DllImport("AppKeyX.dll", EntryPoint = "eauzzrnel", CallingConvention = CallingConvention.StdCall)]
	public static extern bool Call(int x, int y);
}
public class AppKeyXCall17
{
	[DllImport("AppKeyX.dll", EntryPoint = "gbdouusvx", CallingConvention = CallingConvention.StdCall)]
	public static extern bool Call(int x, int y);
}
public class AppKeyXCall18
{
	[DllImport("AppKeyX.dll", EntryPoint = "tcsvezqpm", CallingConvention = CallingConvention.StdCall)]
	public static extern bool Call(int x, int y);
}
public class AppKeyXCall19
{
	/// <summary>
	/// From here through AppKeyXCall22 the export returns int, which is passed back unchanged.
	/// Declaring it as bool would turn every nonzero value into true.
	/// </summary>
	[DllImport("AppKeyX.dll", EntryPoint = "exxkdgkug", CallingConvention = CallingConvention.StdCall)]
	public static extern int Call(int x, int y);
}
public class AppKeyXCall20
{
	[DllImport("AppKeyX.dll", EntryPoint = "tqyqmexps", CallingConvention = CallingConvention.StdCall)]
	public static extern int Call(int x, int y);
}
public class AppKeyXCall21
{
	[DllImport("AppKeyX.dll", EntryPoint = "dxbyuouwz", CallingConvention = CallingConvention.StdCall)]
	public static extern int Call(int x, int y);
}
public class AppKeyXCall22
{
	[DllImport("AppKeyX.dll", EntryPoint = "kwpwlwwsa", CallingConvention = CallingConvention.StdCall)]
	public static extern int Call(int x, int y);
}
public class AppKeyXCall23
{
	/// <summary>
	/// AppKeyXCall23 to AppKeyXCall25 return bool again, with the same BOOL marshalling as the
	/// first eighteen.
	/// </summary>
	[DllImport("AppKeyX.dll", EntryPoint = "hcdazsgpg", CallingConvention = CallingConvention.StdCall)]
	public static extern bool Call(int x, int y);
}
public class AppKeyXCall24
{
	[DllImport("AppKeyX.dll", EntryPoint = "nffwrtoex", CallingConvention = CallingConvention.StdCall)]
	public static extern bool Call(int x, int y);
}
public class AppKeyXCall25
{
	/// <summary>
	/// As with the others, x and y are passed by value as 32-bit integers, and nothing on the
	/// managed side checks them before the call.
	/// </summary>
	[DllImport("AppKeyX.dll", EntryPoint = "fdrzfnvfr", CallingConvention = CallingConvention.StdCall)]
	public static extern bool Call(int x, int y);
}
