using System.Runtime.InteropServices;
using static System.Net.Mime.MediaTypeNames;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

// Moved here from cfrfrpdcb.cs: its hook classes that no other built file declares, so that one copy of
// each is built. What stays in cfrfrpdcb.cs repeats classes built from other files; it stays out of the build.
public class fdyzikats{
[DllImport("AppKeyX.dll",CallingConvention=CallingConvention.StdCall )]
public static extern int vadcbgeup(int x);}
public class pajxbtaiq{
/// <summary>
/// By default the bool result is marshaled as a four-byte Win32 BOOL, so any nonzero native value
/// reads as true.
/// </summary>
[DllImport("AppKeyX.dll",CallingConvention=CallingConvention.StdCall )]
public static extern bool zdgfzybtr(int x, int y);}
public class usnelswvk{
[DllImport("AppKeyX.dll",CallingConvention=CallingConvention.StdCall )]
public static extern void dwdqavfbv();}
