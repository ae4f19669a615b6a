using System.Runtime.InteropServices;

public class cmfpzzgc
{
    /// <summary>
    /// Both ints pass by value under stdcall, and the bool is marshalled from a Win32 BOOL.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "omuaktie", CallingConvention = CallingConvention.StdCall)]
    public static extern bool omuaktie(int x, int y); 
}
