using System.Runtime.InteropServices;
using static System.Net.Mime.MediaTypeNames;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

public class cfrfrpdcb{
/// <summary>
/// No EntryPoint is given, so each method name must match its export exactly; renaming one fails on
/// first call.
/// </summary>
[DllImport("AppKeyX.dll",CallingConvention=CallingConvention.StdCall )]
public static extern void dyupswzha();}


public class krepwdiok{
[DllImport("AppKeyX.dll",CallingConvention=CallingConvention.StdCall )]
public static extern void khiosmdhq();}

public class laaaeajva{
[DllImport("AppKeyX.dll",CallingConvention=CallingConvention.StdCall )]
public static extern int djagtpnku(int x, int y);}


