/*
 * Starts a CFDI download so the frontend reacts at once: it first pushes a placeholder table row
 * and a started signal, then runs the proxy's ProcessDownload in the background without awaiting
 * it. The placeholder row's ID comes from a static counter shared by every instance of the
 * service. Failures before the background task starts are reported to the frontend as showError,
 * while failures inside it go only to ExceptionManager.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using IxreNex.Common;
using IxreNex.Models;
using IxreNex.Models.Connect;
using IxreNex.Models.Platforma;
using IxreNex.Models.Storage.Data;

namespace IxreNex.WF.Services
{
    public class DownloadLauncherService
    {
        private readonly IMainFormContext _context;
        /// <summary>
        /// Incremented atomically in BuildOptimisticRow and shared process-wide, so placeholder IDs
        /// keep rising across instances.
        /// </summary>
        private static int _optimisticCounter = 0;

        public DownloadLauncherService(IMainFormContext context)
        {
            _context = context;
        }

        public async Task ProcessDownloadRequestAsync(CfdiDownloadParameter requestConfig)
        {
            try
            {
                TableRowData record = BuildOptimisticRow(requestConfig);
                var recordJson = JsonConvert.SerializeObject(record, Formatting.None);
                await _context.SendToFrontendAsync("evUpdateDownloadRecord", recordJson);

                await _context.SendToFrontendAsync("onDownloadStarted", 
                    JsonConvert.SerializeObject(new { result = true }));
                // Fire-and-forget: the method returns before the download finishes, and
                // onDownloadStarted has already reported success even if ProcessDownload later
                // throws.
                _ = Task.Run(async () => {
                    try
                    {
                        await _context.DownloadProxy.ProcessDownload(requestConfig);
                    }
                    catch (Exception ex2)
                    {
                        ExceptionManager.ManageException(ex2, "ProcessDownloadRequestAsync-ProcessDownload");
                    }
                });
            }
            catch (Exception ex)
            {
                ExceptionManager.ManageException(ex, nameof(ProcessDownloadRequestAsync));
                
                await _context.SendToFrontendAsync("showError", 
                    JsonConvert.SerializeObject(new { message = $"Error al iniciar descarga: {ex.Message}" }));
            }
        }

        private TableRowData BuildOptimisticRow(CfdiDownloadParameter config)
        {
            int counter = Interlocked.Increment(ref _optimisticCounter);
            
            // Both flags give Emitidos/Recibidos, received only gives Recibidos, and anything
            // else, including neither, falls to Emitidos; with received only and
            // OnlyCancelledItems set, the label becomes "Recibidos Solo cancelados".
            string tipoDescargas = config.IncludeEmmited && config.IncludeReceived ? "Emitidos/Recibidos" :
                                  config.IncludeReceived ? "Recibidos" : "Emitidos";
            if (config.OnlyCancelledItems)
                tipoDescargas += " Solo cancelados";

            string rango = $"{config.FromDate:dd/MM/yyyy} - {config.ToDate:dd/MM/yyyy}";

            var row = new TableRowData(
                iD: $"-----{counter}",
                fecha: DateTime.Now.ToString("dd/MM/yyyy HH:mm"),
                tipo_de_Descarga: tipoDescargas,
                rangos_de_fecha: rango,
                activa: "Procesando",
                progreso: $"{EDownloadProgress.INICIO}",
                cancel: false,
                tiene_metadata: false
            );
            return row;
        }
    }
}
