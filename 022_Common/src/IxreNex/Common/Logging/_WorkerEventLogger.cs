using System;

namespace IxreNex.Common.Logging
{
    /// <summary>
    /// Each level has an explicit number. Renumbering or reordering the members changes the integer
    /// that is stored or compared for every existing level, so add new levels at the end with a new
    /// value.
    /// </summary>
    public enum WorkerLogLevel
    {
        /// <summary>
        /// Zero is the default value of the enum, so an uninitialized level field reads as START
        /// rather than as an error.
        /// </summary>
        START = 0,     // [WORKER]  — Nuevo paquete detectado y encolado
        STEP = 1,      // [STEP]    — Cada etapa/paso completado
        /// <summary>
        /// ERROR is for failures the worker can recover from; a failure that stops the package
        /// should use FATAL.
        /// </summary>
        ERROR = 2,     // [ERROR]   — Excepción capturada o error de negocio
        FATAL = 3,     // [FATAL]   — Fallo que impide continuar (sin recuperación)
        /// <summary>
        /// The matching interface call also reports the limit in milliseconds, so the limit that
        /// was exceeded is logged with the level.
        /// </summary>
        TIMEOUT = 4,   // [TIMEOUT] — Timeout de operación
        /// <summary>
        /// RETRY entries carry the attempt number and the maximum, so attempt three of five can be
        /// told apart from the last attempt.
        /// </summary>
        RETRY = 5,     // [RETRY]   — Reintento de operación por error transitorio
        /// <summary>
        /// METRICS reports processed, failed and total counts. Processed plus failed can be lower
        /// than the total while work is still running.
        /// </summary>
        METRICS = 6,   // [METRICS] — Métricas de rendimiento y throughput
        DONE = 7,      // [DONE]    — Paquete completado exitosamente
        CANCEL = 8,    // [CANCEL]  — Operación cancelada
        /// <summary>
        /// INFRA is the only level whose interface call takes a channel but no taxpayer or package.
        /// </summary>
        INFRA = 9,     // [INFRA]   — Evento de infraestructura

        // Niveles de los mensajes libres (Scraping, WsPlat, WsSat); cada nombre que usan los
        // llamadores tiene su valor, con los alias en mayúsculas o largos apuntando al mismo.
        Debug = 10,
        Info = 11,
        Warn = 12,
        Success = 13,
        WSSAT = 14,
        DEBUG = Debug,
        INFO = Info,
        Information = Info,
        WARN = Warn,
        Warning = Warn,
        Error = ERROR,
    }

    /// <summary>
    /// Canales que identifican de donde proviene un log de worker.
    /// </summary>
    public static class WorkerChannel
    {
        /// <summary>Emisión WS ante SAT vía worker WSSAT.</summary>
        public const string WsSat = "WSSAT";

        /// <summary>Scraping del portal SAT vía worker SCRAP.</summary>
        public const string Scraping = "SCRAP";

        /// <summary>Integración WS plataforma vía worker WSPLAT.</summary>
        public const string WsPlat = "WSPLAT";

        /// <summary>Coordinador de workers.</summary>
        public const string Orchestrator = "ORCH";

        /// <summary>Carrera paralela de login-captcha.</summary>
        public const string LoginRace = "LOGINRACE";

        /// <summary>Operaciones de migración/reparación.</summary>
        public const string Migration = "MIGRATION";
    }


    /// <summary>
    /// Interfaz de logging para workers/colas de sincronización.
    /// </summary>
    public interface IWorkerLogger
    {
        /// <summary>Worker iniciado — paquete detectado y encolado.</summary>
        void WorkerStarted(string rfc, int packageId, string canal, string detalle = null);
        /// <summary>Paso completado.</summary>
        void StepCompleted(string rfc, int packageId, string canal, string paso, string detalle = null);
        /// <summary>Error en paso.</summary>
        void StepFailed(string rfc, int packageId, string canal, string paso, string error, Exception ex = null);
        /// <summary>Worker completado — duracion total del paquete.</summary>
        void WorkerCompleted(string rfc, int packageId, string canal, TimeSpan duracion, string resumen = null);
        /// <summary>Worker falló — fallo que impide continuar.</summary>
        void WorkerFailed(string rfc, int packageId, string canal, TimeSpan duracion, string error, Exception ex = null);
        /// <summary>Worker cancelado.</summary>
        void WorkerCancelled(string rfc, int packageId, string canal, string motivo = null);
        /// <summary>Timeout de operacion.</summary>
        void WorkerTimeout(string rfc, int packageId, string canal, string operacion, int timeoutMs);
        /// <summary>Reintento de operacion.</summary>
        void WorkerRetry(string rfc, int packageId, string canal, string operacion, int intento, int maxIntentos, string motivo);
        /// <summary>Metricas — documentosProcesados/Fallidos/Total.</summary>
        void WorkerMetrics(string rfc, int packageId, string canal, int documentosProcesados, int documentosFallidos, int documentosTotal);
        /// <summary>[INFRA] Evento de infraestructura.</summary>
        void Infrastructure(string canal, string componente, string evento, string detalle = null);
        /// <summary>Resumen de ciclo.</summary>
        void CycleSummary(int ciclo, int paquetesEnCola, int workersActivos, int erroresEnCiclo, TimeSpan duracionCiclo);
    }
}
