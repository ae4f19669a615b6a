using System;
using System.Threading;
using System.Threading.Tasks;
using IxreNex.Models.Connect;
using IxreNex.Models.Download;
using IxreNex.Models.Platforma;
using IxreNex.Models.Queue;
using IxreNex.Models.Queue.Enums;
using IxreNex.Models.Storage.Descargas;

namespace IxreNex.Abstractions.Orchestrator.Workers
{
    /// <summary>
    /// Estrategia de trabajo: selecciona el package a delegar.
    /// Decide su propio intervalo (autonomía por tipo de worker).
    ///
    /// SOLO lee estado (DB + servicios internos compartidos).
    ///
    /// Responsabilidades:
    ///   DECIDIR — qué package manejar y cuándo.
    ///   CEDER   — si la plataforma no puede, el orquestador libera la llave.
    ///   DELEGAR — delegar una tarea al servicio correspondiente.
    ///   RESERVAR — cada worker gestiona el ciclo de vida de su reservación:
    ///              Reserve antes de asignar, Release tras CheckTimeTable exitoso.
    ///   Ciclo TTL — TheTimeHasCome dispara cancelación por timeout si un worker
    ///              asignado no progresa dentro del TTL configurado.
    /// </summary>
    public interface IWorkerStrategy
    {
        /// <summary>
        /// Name used to tell strategies apart in logs.
        /// </summary>
        string WorkerName { get; }

        /// <summary>Intervalo entre ciclos de evaluación.</summary>
        TimeSpan Interval { get; }

        /// <summary>Habilitado en configuración?</summary>
        bool IsEnabled(GlobalParameters parameters);

        /// <summary>Ya tiene tarea asignada para esta llave?</summary>
        bool IsAlreadyProcessing(ServiceKey key);

        /// <summary>
        /// Puede tomar el trabajo?
        /// ADD → True siempre que no tenga tarea.
        /// SAT → respeta WaitRequestTime y MaxDescargasActivas.
        /// Web → siempre True.
        /// </summary>
        Task<bool> CanContributeAsync(ServiceKey key, DownloadReqPackage package, DownloadRequest request);

        /// <summary>
        /// Delega el trabajo.
        /// Internamente actualiza status del package (SolicitandoDescargaWS
        /// para SAT, Scraping para ADD) y lanza el Task en background.
        /// </summary>
        Task ExecuteAsync(ServiceKey key, DownloadRequest request, DownloadReqPackage package, CfdiDownloadParameter cfdiParam, CancellationToken ct);

        /// <summary>
        /// Takes one package of the buffer (the worker loop's call): delegates it when the
        /// strategy is enabled and can contribute.
        /// </summary>
        Task ProcessPendingAsync(PackageWorkItem item, GlobalParameters parameters);
    }
}
