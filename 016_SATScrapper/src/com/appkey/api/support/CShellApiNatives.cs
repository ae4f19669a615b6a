/*
 * Declares P/Invoke entry points: one Kernel32 call that fills a FILETIME with the current UTC
 * system time, and three stdcall exports of AppKeyX.dll taking zero, one or two ints and returning
 * an int.
 */
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace com.appkey.api.support
{
    internal sealed class CShellApiNatives
    {
        [DllImport("Kernel32.dll", EntryPoint = "GetSystemTimeAsFileTime")]
        public static extern void GetSystemTimeAsFileTime(out System.Runtime.InteropServices.ComTypes.FILETIME lpSystemTimeAsFileTime);


        /// <summary>
        /// The DLL is resolved on first call, so a missing AppKeyX.dll raises DllNotFoundException
        /// there.
        /// </summary>
        [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int f0();

        [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int f1(int x);

        [DllImport("AppKeyX.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int f2(int x, int y);

    }
}
