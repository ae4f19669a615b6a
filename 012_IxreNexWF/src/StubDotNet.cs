/*
 * Binds StubStart to the third ordinal export of AppKeyX.dll using stdcall.
 */
using System.Runtime.InteropServices;
namespace IxreNex.WF
{
    public class StubDotNet
    {
        [DllImport("AppKeyX.dll", EntryPoint = "#3", CallingConvention = CallingConvention.StdCall)]
        public static extern void StubStart();
    }
}
