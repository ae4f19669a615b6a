// Stand-in for DSLCommon.Utilities.FileUtils of DSLCommon.dll, the common library of the maker's
// document store, which is not in the repository. Only the members that built code uses.
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace DSLCommon.Utilities
{
    /// <summary>
    /// A file named by a folder and a file name (an empty folder leaves the name as given).
    /// </summary>
    public class FileUtils
    {
        private readonly string path;

        public FileUtils(string folder, string fileName)
        {
            path = Path.Combine(folder, fileName);
        }

        /// <summary>Writes the object to the file with the binary formatter, replacing the file.</summary>
        public void WriteBinary(object value)
        {
            using (FileStream stream = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                new BinaryFormatter().Serialize(stream, value);
            }
        }
    }
}
