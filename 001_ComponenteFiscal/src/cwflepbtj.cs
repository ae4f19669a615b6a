/*
 * Declares one stdcall import from AppKeyX.dll mapping two ints to an int.
 */
using System.Runtime.InteropServices;

public class cwflepbtj
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern int hcdpquhrp(int x, int y);
}
