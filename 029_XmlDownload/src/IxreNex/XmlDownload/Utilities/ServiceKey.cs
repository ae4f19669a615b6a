/*
 * Builds a string key of the form "companyGuid-packageId", for example "abc-7" for package 7;
 * ToString returns that key unchanged.
 */
using IxreNex.Schemas.DownloadOrchestrator;

namespace IxreNex.XmlDownload.Utilities
{
	public class ServiceKey
	{
		public string Key { get; set; }

		public ServiceKey(string companyGuid, int packageId)
		{
			Key = companyGuid + "-" + packageId.ToString();
		}

		public ServiceKey(DownloadReqPackage package)
		{
			Key = package.GuidCompany + "-" + package.Id.ToString();
		}

		public override string ToString()
		{
			return this.Key;
		}
	}
}
