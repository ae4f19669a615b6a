
/*
 * Carries an Rfc and a PackageId as plain settable properties, with nothing else.
 */
namespace IxreNex.XmlDownload.Workers.HttpScraping;

internal class FilterLogContext
{
    public string Rfc { get; set; }
    public int PackageId { get; set; }
}
