/*
 * Declares bindings to native exports in AppKeyX.dll, one static method per class, each taking two
 * ints; four return bool and one returns int.
 */
using System.Runtime.InteropServices;

public class AppKeyCheckA {
    /// <summary>
    /// EntryPoint, not the method name, selects the export, so renaming Check keeps the binding;
    /// the bool return is marshalled as a four-byte Win32 BOOL.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "vhsucepyc", CallingConvention = CallingConvention.StdCall)]
    public static extern bool Check(int x, int y);
}

public class AppKeyValue {
    /// <summary>
    /// Returns the native int unchanged.
    /// </summary>
    [DllImport("AppKeyX.dll", EntryPoint = "shbkxgzzv", CallingConvention = CallingConvention.StdCall)]
    public static extern int Compute(int x, int y);
}

public class AppKeyCheckB {
    [DllImport("AppKeyX.dll", EntryPoint = "nuculueqz", CallingConvention = CallingConvention.StdCall)]
    public static extern bool Check(int x, int y);
}

public class AppKeyCheckC {
    [DllImport("AppKeyX.dll", EntryPoint = "qfnaotoej", CallingConvention = CallingConvention.StdCall)]
    public static extern bool Check(int x, int y);
}

public class AppKeyCheckD {
    [DllImport("AppKeyX.dll", EntryPoint = "lefwyaidj", CallingConvention = CallingConvention.StdCall)]
    public static extern bool Check(int x, int y);
}
