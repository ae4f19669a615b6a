namespace SyvaTec.Web
{
    /// <summary>
    /// The portal scraper as a service (SATScrapService). No caller goes through the interface:
    /// it holds no member.
    /// </summary>
    public interface ISATScrapService
    {
    }
}
