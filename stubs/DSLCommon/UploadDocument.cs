// Stand-in for DSLCommon.UploadDocument of DSLCommon.dll, the common library of the maker's document
// store, which is not in the repository. Only the members that built code uses.
using System;

namespace DSLCommon
{
    /// <summary>
    /// One document to upload: its compressed content, its guid in the store and its file name.
    /// Lists of it are written with FileUtils.WriteBinary for the fiscal service to read.
    /// </summary>
    [Serializable]
    public class UploadDocument
    {
        public byte[] fileCompressed { get; set; }
        public string guidDocument { get; set; }
        public string fileName { get; set; }
    }
}
