/*
 * A single Stop member, inherited by the ADD, scraping, platform and SAT WS download service
 * interfaces.
 */
namespace IxreNex.Abstractions.Orchestrator
{
    public interface ICancellableService
    {
        void Stop();
    }
}
