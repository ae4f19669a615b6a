using System;

using System.Runtime.InteropServices;

public class rlbouzuq
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern Int32 xfluygms(Int32 x, Int32 y);
}
public class cmfpzzgc
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern bool omuaktie(Int32 x, Int32 y);
}
public class ahprffdo
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern Int32 ynuvdveo(Int32 x, Int32 y);
}
