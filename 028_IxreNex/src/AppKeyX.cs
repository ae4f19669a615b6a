using System.Runtime.InteropServices;
/// <summary>
/// Equivalent C# library file for AppKeyX.dll
/// </summary>
public class gnjyymmct {

	/// <summary>
	/// Each call loads AppKeyX.dll on first use and throws DllNotFoundException or
	/// EntryPointNotFoundException if it is missing; both integers pass by value.
	/// </summary>
	[DllImport("AppKeyX.dll")]
	public static extern int shbkxgzzv (int x, int y);
}

public class ktkdwpgvf {

	/// <summary>
	/// The bool return is marshalled as a four-byte Win32 BOOL, so any nonzero native result reads
	/// as true.
	/// </summary>
	[DllImport("AppKeyX.dll")]
	public static extern bool adcdnrlmn (int x, int y);
}

public class lezcbpdys {

	[DllImport("AppKeyX.dll")]
	public static extern bool lefwyaidj (int x, int y);
}

public class omcluqtbr {

	[DllImport("AppKeyX.dll")]
	public static extern bool ykmbwtgse (int x, int y);
}

public class xpmltqvee {

	[DllImport("AppKeyX.dll")]
	public static extern bool fpvwlbkwi (int x, int y);
}

public class xyoezksuu {

	[DllImport("AppKeyX.dll")]
	public static extern bool ikawcvuxq (int x, int y);
}
