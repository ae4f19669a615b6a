/*
 * Describes one document found by the scraper: issuer and receiver, dates, total, state,
 * cancellation data, the download URL and flags for retrieval, upload, selection and download
 * attempts. Dates and totals are kept as strings, exactly as given.
 */
namespace SATScrapper.Common
{
  public class Document
  {
    public string UUID { get; set; }

    public string IssuerRFC { get; set; }

    public string IssuerName { get; set; }

    public string ReceiverRFC { get; set; }

    public string ReceiverName { get; set; }

    public string EmissionDate { get; set; }

    public string CertificationDate { get; set; }

    public string PAC { get; set; }

    public string Total { get; set; }

    public string Effect { get; set; }

    public string State { get; set; }

    public string CancelationDate { get; set; }

    public string URL { get; set; }

    public bool Retrieved { get; set; }

    public bool Uploaded { get; set; }

    public bool Selected { get; set; }

    public string XML { get; set; }

    public int NumberOfAttemptsToDownload { get; set; }

    public string Error { get; set; }

    public string UrlCancel { get; set; }

    public string EstadoCancelacion { get; set; }

    public string UrlAcuseCancel { get; set; }

    public bool topDownload { get; set; }

    public Document()
    {
      // Uploaded starts true only when Global.LITE is zero; otherwise it starts false.
      Uploaded = (Global.LITE == 0);
      NumberOfAttemptsToDownload = 0;
      Error = "";
    }

    public Document(string url, string uuid, string RFC)
    {
      // This constructor never sets Uploaded or Retrieved, so both stay false whatever Global.LITE
      // holds.
      URL = url;
      UUID = uuid;
      IssuerRFC = RFC;
      NumberOfAttemptsToDownload = 0;
      Error = "";
    }
  }
}
