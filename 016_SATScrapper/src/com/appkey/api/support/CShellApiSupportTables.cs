namespace com.appkey.api.support
{
  /// <summary>
  /// The key tables of the licence exchange in CShellApiBase.getCipherByte. Their content is the
  /// licence library's own data, which is not in the first commit: they are declared here and
  /// left empty, so every licence exchange fails and CShellApi's callers take their refusal paths.
  /// </summary>
  internal static class CShellApiSupportTables
  {
    internal static readonly int[] TABLE_967 = new int[0];
    internal static readonly int[] TABLE_971 = new int[0];
    internal static readonly int[] TABLE_977 = new int[0];
    internal static readonly int[] TABLE_983 = new int[0];
    internal static readonly int[] TABLE_991 = new int[0];
    internal static readonly int[] TABLE_997 = new int[0];
  }
}
