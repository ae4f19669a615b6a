using System.IO;
using System.Threading.Tasks;
using IxreNex.Models.Cliente;
using Newtonsoft.Json;

namespace SyvaTec.Utils.Licensing
{
    /// <summary>
    /// Keeps the licence as JSON (LicenseInfo's own property names) in one file.
    /// </summary>
    public class LicenseFileStore : ILicenseStore
    {
        private readonly string _path;

        public LicenseFileStore(string path)
        {
            _path = path;
        }

        public Task<LicenseInfo> ReadAsync()
        {
            // A missing file reads as null, the same as a file whose text deserializes to nothing.
            if (!File.Exists(_path))
                return Task.FromResult<LicenseInfo>(null);

            return Task.FromResult(JsonConvert.DeserializeObject<LicenseInfo>(File.ReadAllText(_path)));
        }

        public void Write(LicenseInfo info)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(_path));
            // The whole file is rewritten on each call.
            File.WriteAllText(_path, JsonConvert.SerializeObject(info, Formatting.Indented));
        }
    }
}
