namespace IxreNex.Abstractions.Orchestrator
{
    /// <summary>
    /// El orquestador de descargas tal como lo ven los hubs y el ServiceLocator: un solo objeto
    /// que atiende las descargas, sus consultas, las empresas y la metadata del ADD.
    /// </summary>
    public interface IOrchestrator : IDownloadOrchestrator, IDownloadQueryService, ICompanyManager, IAddMetadataService
    {
    }
}
