using System.Runtime.InteropServices;

public class fbqmovho
{
    /// <summary>
    /// Takes no arguments and returns no result. AppKeyX.dll is only loaded on the first call.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "bmahwpgm", CallingConvention = CallingConvention.StdCall)]
    public static extern void bmahwpgm(); 
}
