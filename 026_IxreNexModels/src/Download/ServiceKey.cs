/*
 * Makes a hyphen-joined company and package key, either from raw values or from a
 * DownloadReqPackage.
 */
using IxreNex.Models.Storage.Descargas;

namespace IxreNex.Models.Download
{
    public class ServiceKey
    {
        public string Key { get; set; }
        public ServiceKey(string companyGuid, int packageId)
        {
            // For example, companyGuid "abc" and packageId 7 give "abc-7".
            Key = $"{companyGuid}-{packageId}";
        }
        public ServiceKey(DownloadReqPackage package)
        {
            Key = $"{package.GuidCompany.ToString()}-{package.Id}";
        }

        public override string ToString()
        {
            return Key;
        }
    }
}
