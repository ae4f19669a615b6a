using System.Threading.Tasks;
using IxreNex.Models.Cliente;

namespace SyvaTec.Utils.Licensing
{
    /// <summary>
    /// Where LicenseManager keeps the last licence it read.
    /// </summary>
    public interface ILicenseStore
    {
        /// <summary>
        /// Null when no licence has been written yet.
        /// </summary>
        Task<LicenseInfo> ReadAsync();

        void Write(LicenseInfo info);
    }
}
