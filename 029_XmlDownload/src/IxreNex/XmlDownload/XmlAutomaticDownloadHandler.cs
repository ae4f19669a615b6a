/*
 * Runs a single background loop that, in each cycle, checks whether any companies are download
 * candidates, validates a license and, for each company whose wait interval has passed and whose
 * FIEL status does not block it, builds a download parameter and hands it to the orchestrator.
 * SetParameters must run before StartThread, because the worker reads the query facade and the
 * interval settings it stores. License validation escalates in steps: a plain read, a second read
 * under a static semaphore, in-process regeneration and finally an external executable. Results
 * leave through two events: FIEL errors gathered once per cycle, and one update per dispatched
 * download.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using SyvaTec.Utils;
using IxreNex.Abstractions.Orchestrator;
using IxreNex.Common;
using IxreNex.Common.Security;
using IxreNex.DataStorage.Application;
using IxreNex.Models;
using IxreNex.Models.Cliente;
using IxreNex.Models.Connect;
using IxreNex.Models.Download;
using IxreNex.Models.Platforma;
using IxreNex.Models.Storage;
using IxreNex.Models.Storage.Data;
using IxreNex.Models.Storage.Descargas;
using ExceptionManager = IxreNex.Common.ExceptionManager;

namespace IxreNex.XmlDownload;

/// <summary>
/// Maneja las descargas programadas de CFDI, con validación de FIEL y licenciamiento antes de iniciar el trabajo.
/// </summary>
public sealed partial class XmlAutomaticDownloadHandler
{
    // ─── Campos / Propiedades ─────────────────────────────────────────────
    private static readonly Random
        _rnd = new();

    /// <summary>
    /// Lazy builds the single instance once, in a thread-safe way. With the constructor private,
    /// Instance is the only way to reach the handler.
    /// </summary>
    private static readonly Lazy<XmlAutomaticDownloadHandler>
        lazyInstance = new(() => new XmlAutomaticDownloadHandler());

    /// <summary>
    /// Cancellation source for the current worker loop. StartThread replaces it on each restart and
    /// Stop disposes it.
    /// </summary>
    private CancellationTokenSource? cts;

    /// <summary>
    /// Handle to the running loop, which Stop waits on. StartThread uses it to tell whether an
    /// earlier loop must be cancelled first.
    /// </summary>
    internal Task? workerTask;

    /// <summary>
    /// Guards StartThread so that two concurrent calls cannot each start a loop and overwrite each
    /// other's token.
    /// </summary>
    private readonly object
        _lock;

    private string? _endpoint;

    private IStorageFacade?
        _storageFacade;

    private IStorageQueryFacade?
        _storageQueryFacade;

    private IImpersonationService?
        _impersonator;

    /// <summary>
    /// Volatile so that the worker's read in GenerateRequestAsync sees a null written by Detach on
    /// another thread. When it is null, the parameter is still built but the download is not
    /// dispatched and no update event is raised.
    /// </summary>
    private volatile IDownloadOrchestrator? _orchestrator;

    /// <summary>
    /// Together with MinutesBeforeNewRequest, this sets the interval IsRequestDue uses between
    /// downloads for a company. It also sets when a FIEL error snackbar may be shown again.
    /// </summary>
    public int
        HoursBeforeNewRequest
    {
        get;
        set;
    }

    public int MinutesBeforeNewRequest
    {
        get;
        set;
    }

    /// <summary>
    /// Pause between cycles in milliseconds. The loop also applies it after an empty company list,
    /// an invalid license or an unexpected error.
    /// </summary>
    public int AutomaticDownloadWaitTimeMs
    {
        get;
        set;
    }

    /// <summary>
    /// Initial count of the per-cycle SemaphoreSlim. A negative value makes its constructor throw,
    /// and zero leaves every company waiting until cancellation.
    /// </summary>
    public int ParalelRequestMaxCount
    {
        get;
        set;
    }

    public static XmlAutomaticDownloadHandler Instance => lazyInstance.Value;

    /// <summary>
    /// Inyecta los parámetros globales necesarios para operar. Debe llamarse antes de <see cref="StartThread"/>.
    /// </summary>
    public void SetParameters(GlobalParameters parameters,
        string endpoint,
        IStorageFacade StorageFacade,
        IStorageQueryFacade StorageQueryFacade,
        IImpersonationService Impersonator,
        IDownloadOrchestrator orchestrator)
    {
        // The integer settings are copied out of parameters here, so later changes to that object
        // do not reach the handler until this method is called again.
        _endpoint = endpoint;
        _storageFacade = StorageFacade;
        _storageQueryFacade = StorageQueryFacade;
        _impersonator = Impersonator;
        _orchestrator = orchestrator;
        HoursBeforeNewRequest = parameters.HoursBeforeNewRequest;
        MinutesBeforeNewRequest = parameters.MinutesBeforeNewRequest;
        AutomaticDownloadWaitTimeMs = parameters.AutomaticDownloadWaitTimeMs;
        ParalelRequestMaxCount = parameters.ParalelRequestMaxCount;
    }

    // ─── Constructor privado ──────────────────────────────────────────────
    private XmlAutomaticDownloadHandler()
    {
        _lock = new object();
    }

    // ─── EVENTOS ──────────────────────────────────────────────────────────

    /// <summary>Se lanza con los errores de validación de FIEL detectados en un ciclo.</summary>
    internal event FielValidatorErrorEventHandler OnFielValidatorError;

    /// <summary>Se lanza al terminar una descarga automática.</summary>
    internal event EventHandler<CFDIDownloadedEventArgs> OnUpdateDownload;

    /// <summary>
    /// Removes only the event handlers. Detach below also drops the orchestrator, so later cycles
    /// still run but dispatch nothing.
    /// </summary>
    internal void ClearEventSubscriptions()
    {
        OnFielValidatorError = null;
        OnUpdateDownload = null;
    }

    internal void Detach()
    {
        OnFielValidatorError = null;
        OnUpdateDownload = null;
        _orchestrator = null;
    }

    private void RaiseFielValidatorError(
        HashSet<FielErrorDownloadAutomatic> error)
    {
        OnFielValidatorError?.Invoke(error);
    }

    /// <summary>
    /// Sends the received and emitted packages as a two-item list in that order. The download Id is
    /// zero-padded to five digits, so Id 42 becomes "00042".
    /// </summary>
    private void RaiseUpdateDownload(ProcessParameter processParameter)
    {
        var download = processParameter.Download;
        var packages = new List<DownloadReqPackage>
        {
            processParameter.PackageReceived,
            processParameter.PackageEmited
        };

        var args = new CFDIDownloadedEventArgs(
            new ScrappProgressEventArgs(download, download.Id.ToString("00000")),
            packages
        );

        OnUpdateDownload?.Invoke(this, args);
    }

    // ─── Ciclo de vida del hilo ───────────────────────────────────────────
    public void StartThread()
    {
        try
        {
            lock (_lock)
            {
                // Cancelar el worker anterior y liberar su token cuando termine.
                if (workerTask != null)
                {
                    // The old source and task are captured in locals so that the continuation
                    // disposes the old source even after cts has been replaced below.
                    var previousCts = cts;
                    var previousTask = workerTask;
                    try { previousCts?.Cancel(); } catch (ObjectDisposedException) { }
                    // Disposal waits until the old loop has finished, so a loop that is still
                    // winding down never touches a disposed token source.
                    previousTask.ContinueWith(
                        _ => { try { previousCts?.Dispose(); } catch (ObjectDisposedException) { } },
                        TaskContinuationOptions.ExecuteSynchronously);
                }

                cts = new CancellationTokenSource();
                // The async method runs synchronously until its first incomplete await, so that
                // part executes while _lock is held.
                workerTask = WorkerMethodAsync(cts.Token);
            }
        }
        catch (Exception error)
        {
            ExceptionManager.ManageException(error, "StartThread");
        }
    }

    public async Task Stop()
    {
        // Stop does not take _lock. The wait and disposal below happen only when the worker was
        // still running.
        cts?.Cancel();

        if (workerTask != null && !workerTask.IsCompleted)
        {
            try
            {
                var delay = TimeSpan.FromSeconds(12);
                // WhenAny returns the first task to finish and does not rethrow the worker's
                // exception. After 12 s the timeout is logged and the worker is left running
                // without being awaited further.
                var winner = await Task.WhenAny(workerTask, Task.Delay(delay)).ConfigureAwait(false);
                if (winner != workerTask)
                    ExceptionManager.ManageException(null, "XmlAutomaticDownloadHandler: Timeout 12s al detener el worker");
            }
            catch (Exception ex)
            {
                ExceptionManager.ManageException(ex, "XmlAutomaticDownloadHandler.Stop");
            }
            finally
            {
                cts?.Dispose();
                cts = null;
            }
        }
    }

    // ─── Licencia ─────────────────────────────────────────────────────────
    /// <summary>
    /// Lee la licencia y determina si es válida; si no lo es, la regenera in-process y, en su defecto, con Link.exe.
    /// </summary>
    private async Task<(bool Valid, string? Token)> ValidateLicenseAsync()
    {
        // Rebuilt on every call. The same reader is used at each stage, so every stage re-reads
        // the license that is stored at that moment.
        var licenseManager = new LicenseManager(eAcceso.Service, ProductType.Programada);

        // ── Vía 1 Optimista: verificar sin lock ni Process.Start ──
        var license = await licenseManager.ReadLicenseAsync();
        if (IsLicenseValid(license))
        {
            LogTokenFingerprint(license!, "CHECK-RAPIDO");
            return (true, license!.Token);
        }

        // ── Serializar toda la regeneración detrás de un lock global: la primera
        //    llamada regenera; las siguientes vuelven a chequear y ya encuentran
        //    tokens válidos sin regenerar de nuevo.
        await _licenseLock.WaitAsync();
        // _licenseLock is static with a count of one, so only one caller at a time can reach the
        // regeneration paths.
        try
        {
                // ── Vía 1 post-lock: otra llamada pudo haber regenerado mientras esperábamos ──
                license = await licenseManager.ReadLicenseAsync();
                if (IsLicenseValid(license))
                {
                    LogTokenFingerprint(license!, "CHECK-POST-LOCK");
                    return (true, license!.Token);
                }

                // ── Vía 2 Rápida: regeneración in-process ──
                Console.WriteLine($"{DateTime.Now:yyyy-MM-dd HH:mm:ss} [LICENSE] REGENERANDO — Token expirado o inválido...");
                try
                {
                    // When AppKeyGenerator.Cco is null, "000" is passed instead. If regeneration
                    // throws, the log line below is written and control falls through to the
                    // executable path.
                    licenseManager.Crear(AppKeyGenerator.Cco ?? "000");
                    license = await licenseManager.ReadLicenseAsync();
                    if (IsLicenseValid(license))
                    {
                        LogTokenFingerprint(license!, "REGENERADO-INPROCESS");
                        return (true, license!.Token);
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine($"{DateTime.Now:yyyy-MM-dd HH:mm:ss} [LICENSE] Regeneración in-process falló: {ex.Message}. Intentando vía Link.exe...");
                }

                // ── Vía 3 Lenta: Process.Start Link.exe -productType:Programada ──
                return await TryValidateWithExeAsync("Link.exe", "-productType:Programada", licenseManager, _endpoint!);
        }
        finally
        {
            // Released in finally, so an exception from ReadLicenseAsync or from regeneration
            // cannot leave the semaphore held. That exception then reaches the worker's general
            // catch.
            _licenseLock.Release();
        }
    }

    // ─── Helpers de Licencia ───────────────────────────────────────────────

    private static bool IsLicenseValid(LicenseInfo? license)
    {
        // A license must be "ACTIVE", have a non-empty token and have more days remaining than
        // AppKeyGenerator.DiasMinimDescarga. If that threshold is 5, for example, a license with
        // exactly 5 days left is rejected.
        if (license == null || license.Status != "ACTIVE" || license.DaysRemaining <= AppKeyGenerator.DiasMinimDescarga || string.IsNullOrEmpty(license.Token))
            return false;
        // Rechazar si el token tiene más de 3 horas
        return !IsLicenseExpiredByTime(license);
    }

    // Helper: true si el token excede 3 horas desde la última regeneración
    private static bool IsLicenseExpiredByTime(LicenseInfo license)
    {
        // A missing or unparsable LastUpdate counts as not expired. The date is parsed with the
        // current culture, so a LastUpdate 3 hours and 1 minute old gives 3.016 > 3 and counts as
        // expired.
        if (string.IsNullOrEmpty(license.LastUpdate)) return false;
        if (DateTime.TryParse(license.LastUpdate, out var lastUpdate))
            return (DateTime.Now - lastUpdate).TotalHours > 3;
        return false;
    }

    private async Task<(bool Valid, string? Token)> TryValidateWithExeAsync(
        string exeFileName,
        string arguments,
        LicenseManager licenseManager,
        string endpoint = "")
    {
        try
        {
            // This check uses only status and days remaining, without the age test from
            // IsLicenseValid.
            var currentLicense = await licenseManager.ReadLicenseAsync();
            if (currentLicense != null && currentLicense.Status == "ACTIVE" && currentLicense.DaysRemaining > AppKeyGenerator.DiasMinimDescarga)
                return (true, currentLicense.Token);

            var exePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, exeFileName);

            if (!File.Exists(exePath))
            {
                ExceptionManager.ManageException(null, $"No se encontró la ruta: {exePath}");
                return (false, null);
            }

            // With an endpoint the arguments become "-productType:Programada
            // -endpoint:<endpoint>". Without one, the flag is left off.
            if (!string.IsNullOrEmpty(endpoint))
                arguments += $" -endpoint:{endpoint}";

            using var process = Process.Start(new ProcessStartInfo
            {
                FileName               = exePath,
                Arguments              = arguments,
                UseShellExecute        = false,
                CreateNoWindow         = true,
                WorkingDirectory       = Path.GetDirectoryName(exePath)!
            });

            // Process.Start can return null, and then no wait happens. After a three-minute
            // timeout the process is killed, and the license is still re-read below.
            if (process != null && !process.WaitForExit((int)TimeSpan.FromMinutes(3).TotalMilliseconds))
            {
                try { process.Kill(); } catch { }
                ExceptionManager.ManageException(null, $"Timeout esperando {exeFileName}");
            }

            // For "Link.exe" this kills every process named "Link.bin". Each process handle is
            // disposed, and all failures are swallowed.
            KillOrphanBinProcess(exeFileName);

            var license = await licenseManager.ReadLicenseAsync();
            if (license != null && license.Status == "ACTIVE" && license.DaysRemaining > AppKeyGenerator.DiasMinimDescarga)
            {
                LogTokenFingerprint(license!, "POST-REGENERACION");
                Console.WriteLine(MaskSerial(license.Serial));
                return (true, license.Token);
            }
        }
        catch (Exception exCmd)
        {
            ExceptionManager.ManageException(exCmd, $"Error al ejecutar {exeFileName}");
        }

        return (false, null);
    }

    // ─── Helper local: máscara de seguridad del Serial ──────
    private string? MaskSerial(string? serial)
    {
        // Serials that are null, empty or at most two characters long are returned unchanged. For
        // "AB12-CD34", the first and last characters are masked to give "*B12-CD3*", and then two
        // random characters are inserted before the last dash, for example "*B12XY-CD3*".
        if (string.IsNullOrEmpty(serial) || serial.Length <= 2) return serial;
        var chars = serial.ToCharArray();
        chars[0] = '*';
        chars[chars.Length - 1] = '*';
        var randomHex = "";
        for (var i = 0; i < 2; i++) randomHex += "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789"[_rnd.Next(36)];
        var result = new string(chars);
        var lastDashIndex = result.LastIndexOf('-');
        if (lastDashIndex >= 0) result = result.Insert(lastDashIndex, randomHex);
        return result;
    }

    private static readonly SemaphoreSlim
        _licenseLock = new(1, 1);

    private static string _lastTokenFingerprint = "";


    // Helper: mata procesos huérfanos <nombreExe>.bin que bloquean archivos
    private static void KillOrphanBinProcess(string exeFileName)
    {
        try
        {
            var processName = Path.GetFileNameWithoutExtension(exeFileName);
            var binProcesses = Process.GetProcessesByName(processName + ".bin");
            for (var j = 0; j < binProcesses.Length; j++)
            {
                var proc = binProcesses[j];
                try { proc.Kill(); } catch { } finally { proc.Dispose(); }
            }
        }
        catch { }
    }

    // ─── Worker ───────────────────────────────────────────────────────────
    private async Task WorkerMethodAsync(CancellationToken token)
    {
        // The company list is queried at the start of every cycle. When it is empty, the license
        // check is skipped and the loop just waits.
        while (!token.IsCancellationRequested)
        {
            try
            {
                var companies = await _storageQueryFacade.ObtenerEmpresasCandidatasDescargaAsync(token);

                if (!companies.Any())
                {
                    await Task.Delay(AutomaticDownloadWaitTimeMs, token);
                    continue;
                }

                // CheckRequestsAsync queries the company list again, so it works with a fresh list
                // rather than the one checked above.
                var (isLicenseValid, licenseToken) = await ValidateLicenseAsync();

                if (isLicenseValid)
                {
                    // The token is stored in shared static state, and GenerateRequestAsync later
                    // copies it into each download parameter.
                    AppKeyGenerator.Token_P = licenseToken;
                    await CheckRequestsAsync(token);
                    await Task.Delay(AutomaticDownloadWaitTimeMs, token);
                }
                else
                {
                    await Task.Delay(AutomaticDownloadWaitTimeMs, token);
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation can come from any awaited call or delay, and it always ends the
                // loop.
                break;
            }
            catch (Exception ex)
            {
                // Any other error is logged and the loop continues after the usual wait, so a
                // persistent failure does not repeat immediately.
                ExceptionManager.ManageException(ex, "Error en WorkerMethodAsync");
                try { await Task.Delay(AutomaticDownloadWaitTimeMs, token); }
                catch (OperationCanceledException) { break; }
            }
        }
    }

    // ─── Chequeo de solicitudes ───────────────────────────────────────────
    private async Task CheckRequestsAsync(CancellationToken token)
    {
        // ConcurrentBag is used because the company workers add errors to it in parallel.
        var errorFielValidator = new ConcurrentBag<FielErrorDownloadAutomatic>();
        IEnumerable<CompaniesData> CompaniesData = await _storageQueryFacade!.ObtenerEmpresasCandidatasDescargaAsync(token);

        // Cada worker procesa una RFC de forma independiente; el SemaphoreSlim acota
        // cuántas RFCs se procesan en paralelo.
        using var semaphore = new SemaphoreSlim(ParalelRequestMaxCount);

        // Task.WhenAll enumerates this query, which starts every lambda. Each one then blocks on
        // the semaphore, so at most ParalelRequestMaxCount companies are processed at once.
        var workers = CompaniesData.Select(async company =>
        {
            // WaitAsync sits outside the try, so cancellation while waiting skips the Release. The
            // cancellation then surfaces from WhenAll, and the worker loop breaks.
            await semaphore.WaitAsync(token);
            try
            {
                token.ThrowIfCancellationRequested();

                // A company that has never been downloaded proceeds at once. Otherwise it is
                // skipped until its interval has passed.
                if (company.FechaUltimaDescarga != null &&
                    !IsRequestDue(company.FechaUltimaDescarga))
                    return;

                // A company is skipped when its FIEL is in an error state or when the status
                // lookup throws.
                if (await IsFielStatusInErrorList(company, errorFielValidator, token))
                    return;

                token.ThrowIfCancellationRequested();

                // Scheduled requests are never urgent, so they always go out with low priority.
                await GenerateRequestAsync(company, false);
            }
            catch (OperationCanceledException)
            {
                // Salimos limpiamente al apagar el servicio.
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error en RFC {company.RFC}: {ex.Message}");
            }
            finally
            {
                semaphore.Release();
            }
        });

        await Task.WhenAll(workers);

        // The event fires only when at least one error with a message was collected. The HashSet
        // removes duplicates according to the equality of FielErrorDownloadAutomatic.
        if (errorFielValidator.Any())
        {
            RaiseFielValidatorError(new HashSet<FielErrorDownloadAutomatic>(errorFielValidator));
        }
    }

    private bool IsRequestDue(DateTime? lastRequestDate)
    {
        if (lastRequestDate == null)
            return true; // Nunca descargada → descargar ahora

        // If the last download was at 08:00 with 2 hours and 30 minutes configured, the company is
        // due only after 10:30, because the comparison is strict.
        var nextRequestDueDate = lastRequestDate?.AddHours(HoursBeforeNewRequest)
            .AddMinutes(MinutesBeforeNewRequest);
        return DateTime.Now > nextRequestDueDate;
    }

    // ─── Generación de solicitud ──────────────────────────────────────────
    private async Task GenerateRequestAsync(CompaniesData company, bool isUrgent)
    {
        try
        {
            var query = _storageQueryFacade!;
            var resFecha = await query.ObtenerFechaMaximaFinalAsync(company.RFC!, company.CompanyGuid);
            // Without a stored maximum final date, the range starts at today's midnight. The range
            // always ends at the current time.
            var FromDate = resFecha ?? DateTime.Today;
            var ToDate = DateTime.Now;
            var resFiel = await query.ObtenerFielPorCompanyGuidAsync(company.CompanyGuid);
            // A null download path throws here. The catch below logs it, and no request is sent
            // for that company.
            var Directory = company.RutaDescargados!.Trim();

            // When the company has no FIEL, nothing is dispatched and nothing is logged.
            if (resFiel != null)
            {
                var parameter = new CfdiDownloadParameter
                {
                    PathKey = resFiel.KeyFullPath,
                    PathCert = resFiel.CertificateFullPath,
                    Password = EncryptAndDecrypt.Decrypt(resFiel.Password!),
                    Rfc = company.RFC,
                    Token = AppKeyGenerator.Token_P,
                    FromDate = FromDate,
                    ToDate = ToDate,
                    Directory = Directory,
                    OnlyCancelledItems = false,
                    IncludeEmmited = company.IncluyeEmitidos,
                    IncludeReceived = company.IncluyeRecibidos,
                    guidCompany = company.CompanyGuid,
                    Prioridad = isUrgent ? DownloadPriority.Alta : DownloadPriority.Baja // Urgente=Alta, Programada=Baja
                };

                if (_orchestrator != null)
                {
                    // The update event is raised only after the orchestrator returns, with the
                    // result it produced. Failed jobs are not queued for retry.
                    var procParam = await _orchestrator.ProcessDownload(parameter, addJobToRetry: false);
                    RaiseUpdateDownload(procParam);
                }
            }
        }
        catch (Exception ex)
        {
            // Errors are logged and not rethrown, so one company's failure does not stop the other
            // workers.
            ExceptionManager.ManageException(ex, "Error al generar solicitud de descarga");
        }
    }

    // ─── Validación de FIEL ───────────────────────────────────────────────
    private async Task<bool> IsFielStatusInErrorList(
        CompaniesData company,
        ConcurrentBag<FielErrorDownloadAutomatic> errorFielValidator,
        CancellationToken token)
    {
        try
        {
            var statusResult =
                await SyvaTec.Common.FielValidator.GetStatusFielDetails(_storageQueryFacade!, _impersonator!, company.CompanyGuid, company.RFC!);

            var status = statusResult.status;
            var isError = statusResult.isFielStatusInErrorList;
            var message = statusResult.additionalInformation;
            var spanHtml = statusResult.spanHtml;

            // A valid FIEL returns at once, without comparing or updating the stored status.
            if (status == FielStatus.Vigente)
                return false;

            // The stored status is written only when the trimmed text differs case-insensitively,
            // so an unchanged status causes no database write in each cycle.
            if (!string.Equals(spanHtml.ToString().Trim(), company.UltimoEstatusFiel.ToString().Trim(), StringComparison.CurrentCultureIgnoreCase))
            {
                await _storageFacade!.ActualizarEstatusFielEmpresaAsync(
                    company.CompanyGuid, spanHtml, token);
            }

            if (isError)
            {
                // The snackbar may show again after the same interval used between download
                // requests, counted from now.
                var nextShowSnackBar = DateTime.Now
                    .AddHours(HoursBeforeNewRequest)
                    .AddMinutes(MinutesBeforeNewRequest);

                var fielError = new FielErrorDownloadAutomatic
                {
                    CompanyGuid = company.CompanyGuid,
                    Rfc = company.RFC,
                    Mensaje = message,
                    NextShowSnackBar = nextShowSnackBar
                };

                // An error with an empty message is not reported, but the company is still
                // skipped.
                if (!string.IsNullOrEmpty(message))
                    errorFielValidator.Add(fielError);

                return true;
            }

            return false;
        }
        catch (Exception)
        {
            // Any failure in the lookup counts as an error state. The company is skipped for this
            // cycle and nothing is added to the error bag.
            return true;
        }
    }
}
