using System.IO;

namespace SyvaTec.Utils.Licensing
{
    /// <summary>
    /// The licence file sits in the data folder (DbLocation); a relative DbLocation is taken from
    /// the program's folder, and without one the file sits in the program's folder.
    /// </summary>
    public class LicensePathResolver
    {
        private const string LICENSE_FILE = "license.json";

        private readonly string _dbLocation;
        private readonly string _baseDirectory;

        public LicensePathResolver(string dbLocation, string baseDirectory)
        {
            _dbLocation = dbLocation;
            _baseDirectory = baseDirectory;
        }

        public string Resolve()
        {
            string folder = string.IsNullOrWhiteSpace(_dbLocation) ? _baseDirectory : Path.Combine(_baseDirectory, _dbLocation);
            return Path.GetFullPath(Path.Combine(folder, LICENSE_FILE));
        }
    }
}
