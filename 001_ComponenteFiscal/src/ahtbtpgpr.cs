/*
 * Wraps a no-argument, no-result stdcall function exported by AppKeyX.dll.
 */
using System.Runtime.InteropServices;

public class ahtbtpgpr
{
    [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
    public static extern void ocpyqvndx();
}
