/*
 * Names four download flow kinds; a default-initialized value is BY_UUID, which is zero.
 */
namespace IxreNex.XmlDownload
{
    public enum EScrapDownloadFlowType
    {
        BY_UUID,
        BY_DOWNLOAD_LINK,
        BASED_ON_METADATALIMIT,
        SMART,
    }
}
