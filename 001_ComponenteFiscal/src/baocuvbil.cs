/*
 * Wraps a no-argument native function; the TimbreFiscalDigital.UUID getter calls it before
 * returning.
 */
using System.Runtime.InteropServices;

public class baocuvbil
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void lgalkfpnp();
}
