using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using IxreNex.Abstractions.Fiel;
using IxreNex.Common.Logging;
using IxreNex.DataStorage.Application;

namespace IxreNex.XmlDownload.Services
{
    /// <summary>
    /// Registro de votos FIEL por empresa.
    /// Último activo: 30 minutos sin actividad.
    /// </summary>
    internal sealed class FielVoteRecord
    {
        /// <summary>Votó por callback FielCorrecta de la Plataforma.</summary>
        public bool PlataformaVoto { get; set; }

        /// <summary>Votó por éxito en descargas SOAP.</summary>
        public bool WsSatVoto { get; set; }

        /// <summary>Votó por éxito en descargas Scraping.</summary>
        public bool ScrapingVoto { get; set; }

        /// <summary>Algún canal reportó éxito real → sincronizar streaks.</summary>
        public bool AlgunCanalExitoso { get; set; }

        /// <summary>Última actividad (para TTL de 30 minutos).</summary>
        public DateTime UltimaActividad { get; set; }

        /// <summary>RFC extraído del nombre del archivo .cer (para logging).</summary>
        public string Rfc { get; set; }
    }

    /// <summary>
    /// Tracker de consenso FIEL multi-canal singleton.
    /// Thread-safe: cada empresa tiene su propio lock y registro de votos.
    /// Persiste en StorageFacade.ActualizarVotoFielAsync() para supervivencia en reinicios.
    /// Contrato: IFielConsensusTracker (Abstractions).
    /// </summary>
    internal sealed class FielConsensusTracker : IFielConsensusTracker
    {
        #region Constantes

        /// <summary>
        /// These strings are both the keys NormalizarCanal maps aliases to and the tokens written
        /// by SerializeVotes, so renaming one breaks reading votes already stored in the database.
        /// </summary>
        private const string CanalWsSat = "WSSAT";
        private const string CanalScraping = "SCRAPING";
        private const string CanalPlataforma = "PLATAFORMA";

        /// <summary>Tiempo máximo sin actividad — 30 minutos.</summary>
        private static readonly TimeSpan ExpirationThreshold = TimeSpan.FromMinutes(30);

        #endregion
        #region Campos

        /// <summary>Registro de votos por CompanyGuid.</summary>
        private readonly ConcurrentDictionary<Guid, FielVoteRecord> _votes;

        /// <summary>Lock por CompanyGuid para operaciones atómicas de voto.</summary>
        private readonly ConcurrentDictionary<Guid, object> _locks;

        /// <summary>Factory para crear StorageFacade efímeros por operación de persistencia.</summary>
        private readonly Func<IStorageFacade> _storageFactory;

        #endregion
        #region Constructor

        public FielConsensusTracker(Func<IStorageFacade> storageFactory)
        {
            _votes = new ConcurrentDictionary<Guid, FielVoteRecord>();
            _locks = new ConcurrentDictionary<Guid, object>();
            _storageFactory = storageFactory ?? throw new ArgumentNullException(nameof(storageFactory));
        }

        #endregion
        #region IFielConsensusTracker — Métodos

        /// <summary>
        /// Registra un voto de error FIEL desde un canal específico.
        /// Retorna Consenso cuando WsSat y Scraping confirman el error;
        /// si algún canal ya reportó éxito, limpia los votos y retorna Pendiente.
        /// </summary>
        public ConsensusResult ReportFielError(Guid companyGuid, string canal, string rfc)
        {
            // Locks live in a separate map and are never removed, so a company keeps the same lock
            // object even after its votes are cleared and a fresh record is created.
            var lockObj = _locks.GetOrAdd(companyGuid, _ => new object());

            lock (lockObj)
            {
                // A record removed by a success or by expiry is recreated here with every vote
                // false, so consensus always needs both channels to vote again after a reset.
                var record = _votes.GetOrAdd(
                    companyGuid,
                    _ => new FielVoteRecord { Rfc = rfc });

                record.UltimaActividad = DateTime.UtcNow;
                // The latest rfc always wins, so logs show the RFC from the most recent report.
                record.Rfc = rfc;

                // An unknown or empty channel matches no case below; it still refreshes
                // UltimaActividad and is persisted, but casts no vote.
                var canalNorm = NormalizarCanal(canal);

                switch (canalNorm)
                {
                    case CanalWsSat:
                        record.WsSatVoto = true;
                        break;
                    case CanalScraping:
                        record.ScrapingVoto = true;
                        break;
                    case CanalPlataforma:
                        record.PlataformaVoto = true;
                        break;
                }

                LogVoto(companyGuid, rfc, canalNorm);

                // Nothing in this class sets AlgunCanalExitoso, so this branch only runs if other
                // code sets it on the record.
                if (record.AlgunCanalExitoso)
                {
                    LimpiarVotosInterno(companyGuid);
                    PersistirVotoAsync(companyGuid, null);
                    LogDecision(companyGuid, rfc, ConsensusResult.Pending);
                    return ConsensusResult.Pending;
                }

                // PlataformaVoto does not count toward consensus; only WsSat together with
                // Scraping gives Consenso.
                if (record.WsSatVoto && record.ScrapingVoto)
                {
                    // Consenso does not clear the record, so further error reports keep returning
                    // Consenso until a success or the TTL removes it.
                    PersistirVotoAsync(companyGuid, SerializeVotes(record));
                    LogDecision(companyGuid, rfc, ConsensusResult.Terminal);
                    return ConsensusResult.Terminal;
                }

                // Persistence is fire-and-forget from inside the lock, so two quick reports may
                // reach the database in either order.
                PersistirVotoAsync(companyGuid, SerializeVotes(record));
                LogDecision(companyGuid, rfc, ConsensusResult.Pending);
                return ConsensusResult.Pending;
            }
        }

        /// <summary>
        /// Reporta éxito desde un canal — sincroniza streaks y limpia el registro de votos.
        /// </summary>
        public void ReportSuccess(Guid companyGuid, string canal)
        {
            var lockObj = _locks.GetOrAdd(companyGuid, _ => new object());

            lock (lockObj)
            {
                // A success for a company without a record still clears and persists null, which
                // also wipes any state left in the database.
                if (_votes.TryGetValue(companyGuid, out var record))
                {
                    var rfc = record.Rfc ?? "?";
                    if (WorkerLogger.Instance.IsEnabled("ORCH"))
                    {
                        WorkerLogger.Instance.Infrastructure("ORCH", "FIEL_CONSENSUS",
                            $"[SUCCESS] RFC:{rfc} Canal:{canal} → Limpiando votos",
                            $"CompanyGuid:{companyGuid}");
                    }
                }

                LimpiarVotosInterno(companyGuid);
                PersistirVotoAsync(companyGuid, null);
            }
        }

        /// <summary>
        /// Limpia votos con más de 30 minutos sin actividad.
        /// </summary>
        public void CleanupExpired()
        {
            var now = DateTime.UtcNow;
            var expired = new List<Guid>();

            // Snapshot without locks; each candidate is rechecked under its own lock because a new
            // vote may have refreshed it meanwhile.
            foreach (var kvp in _votes)
            {
                // UltimaActividad is UTC from DateTime.UtcNow; a record loaded from the database
                // keeps the kind parsed from its round-trip string.
                if (now - kvp.Value.UltimaActividad > ExpirationThreshold)
                    expired.Add(kvp.Key);
            }

            foreach (var companyGuid in expired)
            {
                var lockObj = _locks.GetOrAdd(companyGuid, _ => new object());
                lock (lockObj)
                {
                    if (_votes.TryGetValue(companyGuid, out var record)
                        && now - record.UltimaActividad > ExpirationThreshold)
                    {
                        LimpiarVotosInterno(companyGuid);
                        PersistirVotoAsync(companyGuid, null);

                        if (WorkerLogger.Instance.IsEnabled("ORCH"))
                        {
                            WorkerLogger.Instance.Infrastructure("ORCH", "FIEL_CONSENSUS",
                                $"[TTL-EXPIRED] RFC:{record.Rfc ?? "?"} Inactivo:{(now - record.UltimaActividad).TotalMinutes:F0}min",
                                $"CompanyGuid:{companyGuid}");
                        }
                    }
                }
            }

            // Eliminados counts candidates from the first pass, so it can exceed the ones really
            // removed if some were refreshed before their recheck.
            if (expired.Count > 0 && WorkerLogger.Instance.IsEnabled("ORCH"))
            {
                WorkerLogger.Instance.Infrastructure("ORCH", "FIEL_CONSENSUS",
                    $"[CLEANUP] Eliminados:{expired.Count} Restantes:{_votes.Count}");
            }
        }

        /// <summary>
        /// Carga estado de consenso FIEL desde BD al inicio del servicio.
        /// Permite supervivencia a reinicios.
        /// </summary>
        public void LoadFromDatabase()
        {
            try
            {
                var storage = _storageFactory();
                // Blocks on the async call; meant for startup, and any failure is only logged,
                // leaving the tracker empty.
                var registros = storage.ObtenerEmpresasConVotoFielAsync()
                    .GetAwaiter().GetResult();

                var cargados = 0;
                foreach (var (companyGuid, votoFiel) in registros)
                {
                    // A null or empty value means the company has no pending votes, matching what
                    // PersistirVotoAsync writes on a clear.
                    if (string.IsNullOrEmpty(votoFiel)) continue;

                    // Reconstruir registro de votos desde string persistido
                    // Formato: "WSSAT|SCRAPING|PLATAFORMA|timestamp"
                    var record = DeserializeVotes(votoFiel);
                    if (record != null)
                    {
                        // Overwrites any record already in memory for this company and takes no
                        // company lock, so it should run before reports arrive.
                        _votes[companyGuid] = record;
                        cargados++;
                    }
                }

                if (WorkerLogger.Instance.IsEnabled("ORCH"))
                {
                    WorkerLogger.Instance.Infrastructure("ORCH", "FIEL_CONSENSUS",
                        $"[LOAD_DB] Votos cargados:{cargados} de {registros.Count} registros en BD");
                }
            }
            catch (Exception ex)
            {
                if (WorkerLogger.Instance.IsEnabled("ORCH"))
                {
                    WorkerLogger.Instance.Infrastructure("ORCH", "FIEL_CONSENSUS",
                        $"[LOAD_DB_ERROR] {ex.GetType().Name}: {ex.Message}");
                }
            }
        }

        /// <summary>
        /// Indica si una empresa tiene votos registrados de algún canal.
        /// </summary>
        public bool HasPendingVotes(Guid companyGuid)
        {
            if (_votes.TryGetValue(companyGuid, out var record))
            {
                // Equivalent to any of the three votes being set; true on a Plataforma vote alone,
                // though that never reaches consensus.
                return (record.WsSatVoto || record.ScrapingVoto) && !record.PlataformaVoto
                    ? true
                    : record.PlataformaVoto
                        ? true
                        : false;
            }
            return false;
        }
        #endregion
        #region Privados — Serialización

        /// <summary>
        /// Serializa votos a string compacto para persistencia en BD.
        /// Formato: "WSSAT|SCRAPING|PLATAFORMA|2026-03-27T14:30:00Z"
        /// </summary>
        private string SerializeVotes(FielVoteRecord record)
        {
            var parts = new List<string>();

            if (record.WsSatVoto) parts.Add(CanalWsSat);
            if (record.ScrapingVoto) parts.Add(CanalScraping);
            if (record.PlataformaVoto) parts.Add(CanalPlataforma);

            // Round-trip "o" format keeps the DateTimeKind, so DeserializeVotes with RoundtripKind
            // reads back the same UTC instant.
            parts.Add(record.UltimaActividad.ToString("o",
                CultureInfo.InvariantCulture));

            // With no votes the result is just the timestamp, e.g. "2026-03-27T14:30:00.0000000Z",
            // which deserializes to a record with all votes false.
            return string.Join("|", parts);
        }

        /// <summary>
        /// Deserializa votos desde string persistido en BD.
        /// </summary>
        private FielVoteRecord DeserializeVotes(string serialized)
        {
            if (string.IsNullOrEmpty(serialized)) return null;

            var parts = serialized.Split('|');
            // At least one separator is needed because the last part is always read as the
            // timestamp.
            if (parts.Length < 2) return null;

            var record = new FielVoteRecord();

            // Último elemento = timestamp
            if (DateTime.TryParse(parts[parts.Length - 1],
                CultureInfo.InvariantCulture,
                DateTimeStyles.RoundtripKind, out var ts))
            {
                record.UltimaActividad = ts;
            }
            else
            {
                // An unreadable timestamp restarts the 30-minute TTL from the load time instead of
                // dropping the record.
                record.UltimaActividad = DateTime.UtcNow;
            }

            // Elementos anteriores = canales que votaron
            for (var i = 0; i < parts.Length - 1; i++)
            {
                // Tokens are matched only against canonical names; aliases are never written by
                // SerializeVotes so they are not accepted here.
                switch (parts[i].Trim().ToUpperInvariant())
                {
                    case CanalWsSat:
                        record.WsSatVoto = true;
                        break;
                    case CanalScraping:
                        record.ScrapingVoto = true;
                        break;
                    case CanalPlataforma:
                        record.PlataformaVoto = true;
                        break;
                }
            }

            return record;
        }

        #endregion
        #region Privados — Limpieza y persistencia

        /// <summary>
        /// Limpia votos en memoria. DEBE llamarse con el lock del companyGuid ya adquirido.
        /// </summary>
        private void LimpiarVotosInterno(Guid companyGuid)
        {
            // Only the vote record is removed; the lock entry in _locks stays.
            _votes.TryRemove(companyGuid, out _);
        }

        /// <summary>
        /// Persiste el estado de votos FIEL en BD via StorageFacade efímero.
        /// Fire-and-forget: no bloquea el flujo del Worker.
        /// </summary>
        private void PersistirVotoAsync(Guid companyGuid, string votoFiel)
        {
            // Each write builds its own storage facade; failures are logged and swallowed, so
            // memory and database can drift until the next write.
            Task.Run(async () =>
            {
                try
                {
                    var storage = _storageFactory();
                    await storage.ActualizarVotoFielAsync(companyGuid, votoFiel);
                }
                catch (Exception ex)
                {
                    if (WorkerLogger.Instance.IsEnabled("ORCH"))
                    {
                        WorkerLogger.Instance.Infrastructure("ORCH", "FIEL_CONSENSUS",
                            $"[PERSIST_ERROR] CompanyGuid:{companyGuid} {ex.GetType().Name}: {ex.Message}");
                    }
                }
            });
        }

        /// <summary>
        /// Normaliza alias de canal a constante canónica.
        /// </summary>
        private static string NormalizarCanal(string canal)
        {
            if (string.IsNullOrEmpty(canal)) return string.Empty;

            var upper = canal.Trim().ToUpperInvariant();

            // SOAP/REST aliases
            if (upper == CanalWsSat || upper == "WS-SAT" || upper == "WSAT")
                return CanalWsSat;

            // Scraping aliases
            if (upper == CanalScraping || upper == "SCRAP")
                return CanalScraping;

            // Plataforma aliases
            if (upper == CanalPlataforma || upper == "PLATFORM" || upper == "PLAT")
                return CanalPlataforma;

            // Unknown channels come back uppercased, so they show in logs but match no vote case.
            return upper;
        }

        /// <summary>
        /// Log de voto recibido.
        /// </summary>
        private void LogVoto(Guid companyGuid, string rfc, string canal)
        {
            if (WorkerLogger.Instance.IsEnabled("ORCH"))
            {
                // The record is read again here; called from ReportFielError after the vote is
                // set, so the log shows the updated state.
                _votes.TryGetValue(companyGuid, out var record);
                var estado = record != null
                    ? $"WsSat:{record.WsSatVoto} Scraping:{record.ScrapingVoto} Plat:{record.PlataformaVoto}"
                    : "sin registro";

                WorkerLogger.Instance.Infrastructure("ORCH", "FIEL_CONSENSUS",
                    $"[VOTO] RFC:{rfc} Canal:{canal} | {estado}",
                    $"CompanyGuid:{companyGuid}");
            }
        }

        /// <summary>
        /// Log de decisión de consenso.
        /// </summary>
        private void LogDecision(Guid companyGuid, string rfc, ConsensusResult resultado)
        {
            if (WorkerLogger.Instance.IsEnabled("ORCH"))
            {
                WorkerLogger.Instance.Infrastructure("ORCH", "FIEL_CONSENSUS",
                    $"[DECISION] RFC:{rfc} → {resultado}",
                    $"CompanyGuid:{companyGuid}");
            }
        }
        #endregion
    }
}
