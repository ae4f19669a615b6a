// Stand-in for DSLCommon.Serializer of DSLCommon.dll, the common library of the maker's document
// store, which is not in the repository. Only the members that built code uses.
using System.IO;
using System.IO.Compression;

namespace DSLCommon
{
    public static class Serializer
    {
        /// <summary>Compresses the bytes with GZip.</summary>
        public static byte[] Compress(byte[] data)
        {
            using (MemoryStream output = new MemoryStream())
            {
                using (GZipStream zip = new GZipStream(output, CompressionMode.Compress))
                {
                    zip.Write(data, 0, data.Length);
                }
                return output.ToArray();
            }
        }
    }
}
