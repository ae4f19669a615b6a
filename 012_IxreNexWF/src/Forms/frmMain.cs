/*
 * Part of the main form that starts the local services and checks company and SACI status. On load
 * it opens the web page, makes sure the backend is running, waits for SignalR to be ready, then
 * starts a hub monitor timer and a background worker that runs queued SignalR calls one at a time.
 * The company check asks the company proxy for the FIEL status and may show a snackbar in the
 * WebView. The SACI check keeps its result in `_saciStatusCache`, guarded by
 * `_saciCheckSemaphore`, and the result changes `SACIRunning`, which sets how long the next cached
 * result stays valid.
 */
using System;
using System.Threading.Tasks;
using System.Web;
using System.Windows.Forms;
using IxreNex.ADD;
using IxreNex.Common;
using IxreNex.Models;
using IxreNex.Models.SACI;
using IxreNex.Models.Storage.Data;
using IxreNex.WF.Communication;
using IxreNex.WF.Services;

namespace IxreNex.WF.Forms
{
    public partial class frmMain : Form, IDownloadFormHandler
    {
        private async Task CheckAndPromptCompanyFielStatusAsync(CompaniesData company)
        {
            bool fShowError = true;
            // Prefers the background proxy and falls back to the request proxy when the background
            // one is null.
            CompanyServiceProxy? proxy = _clientCompanyProxyBackground ?? _clientCompanyProxyRequest;

            FielStatusDetails fielDetails = await proxy.GetStatusFielDetails(company.CompanyGuid, company.RFC);
            FielStatus fielStatus = fielDetails.status;

            // Continues only when the status is in the error list or is PendientePorValidar; any
            // other status shows nothing.
            if (!(fielDetails.isFielStatusInErrorList || fielStatus == FielStatus.PendientePorValidar))
            {
                return;
            }

            string additionalInformation = fielDetails.additionalInformation;
            // With no message text there is nothing to show, so the method returns.
            if (string.IsNullOrEmpty(additionalInformation))
            {
                return;
            }

            // Controla si ya se mostró el snackbar desde el backend
            if (!_snackbarFielOpenCompany.ContainsKey(company.CompanyGuid))
            {
                _snackbarFielOpenCompany[company.CompanyGuid] = false;
            }
            else if (_snackbarFielOpenCompany[company.CompanyGuid] == true)
            {
                _snackbarFielOpenCompany[company.CompanyGuid] = true;
            }
            else
            {
                fShowError = _snackbarFielOpenCompany[company.CompanyGuid];
            }

            if (!fShowError)
            {
                return;
            }

            // Pending validation gets the neutral "default" style, and every error status gets
            // "error".
            string type = (fielStatus == FielStatus.PendientePorValidar) ? "default" : "error";

            // JavaScriptStringEncode escapes quotes and line breaks, so the message cannot break
            // out of the single-quoted JavaScript literal.
            var script = "showsnackbar('" + HttpUtility.JavaScriptStringEncode(additionalInformation) + "', '" + type + "', 8000);";

            if (_webViewManager?.WebView?.CoreWebView2 == null)
            {
                return;
            }

            // WebView calls must run on the UI thread, so a call from another thread is posted
            // with BeginInvoke.
            if (InvokeRequired)
            {
                // The completion source lets this method wait until the posted delegate has run. A
                // failure is logged and completes it with false, so the exception never reaches
                // the caller.
                var tcs = new TaskCompletionSource<bool>();
                BeginInvoke(new MethodInvoker(() =>
                {
                    try
                    {
                        Handle_WVBrowser_CoreUpdated(script);
                        tcs.TrySetResult(true);
                    }
                    catch (Exception ex)
                    {
                        IxreNex.ADD.ApplicationLogger.LogException($"Error en Handle_WVBrowser_CoreUpdated para script: {script}", ex);
                        tcs.TrySetResult(false);
                    }
                }));
                await tcs.Task;
            }
            else
            {
                // Usar la referencia estable del WebViewManager
                await _webViewManager.WebView.CoreWebView2.ExecuteScriptAsync(script);
            }
        }

        /// <summary>
        /// Being async void, the method's only error handling is its own catch block, which covers
        /// every startup step.
        /// </summary>
        private async void frmMain_Load(object sender, EventArgs e)
        {
            try
            {
                // The steps run in sequence: page, then backend, then SignalR. The monitor timer
                // is created only after `_signalRReadyTcs` completes, so it never checks a hub
                // that was not set up.
                await LoadWebViewPageAsync();
                await EnsureBackendRunningAsync();

                await InitializeSignalR(true);
                await _signalRReadyTcs.Task;

                _monitorTimerHubConnection = new System.Windows.Forms.Timer();
                _monitorTimerHubConnection.Interval = REINTENTOS;
                _monitorTimerHubConnection.Tick += MonitorHubConnectionAsync;
                _monitorTimerHubConnection.Start();

                // El ciclo: verifica si hay algo en la cola, si no, espera 3s y vuelve a empezar
                _ = Task.Run(async () =>
                {
                    ApplicationLogger.LogInformation("🚀 Worker de cola de SignalR iniciado correctamente.");

                    while (true)
                    {
                        try
                        {
                            if (_signalRCallQueue.TryDequeue(out Func<Task>? task))
                            {
                                ApplicationLogger.LogInformation("🔄 Procesando tarea en cola de SignalR...");
                                await task();
                            }
                            else
                            {
                                await Task.Delay(3000); // Pausa de 3 segundos solo si la cola está vacía
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failing task is logged and the loop continues after a one-second
                            // pause, so one bad call does not stop the worker.
                            ApplicationLogger.LogException("Excepción controlada en el procesador de cola de SignalR", ex);
                            await Task.Delay(1000); // Pausa breve ante errores inesperados
                        }
                    }
                });

                UpdateProgress(100, "Proceso concluído, aperturando ventana de XML en Línea...");
                _companyProfileService = new CompanyProfileService(this);
            }
            catch (Exception ex)
            {
                ExceptionManager.ManageException(ex, $"Error al iniciar servicios: {ex.Message}");
            }
        }

        #region Backend Request Status Check
        /// <summary>
        /// Verificación de disponibilidad de SACI con caché.
        /// Los datos provienen de ProcessingEngine.GetSaci() mediante ObtenerSACIStatusAsync().
        /// No se realizan peticiones HTTP directas.
        /// </summary>
        public async Task<SaciAvailabilityResult> CheckSaciAvailabilityCachedAsync()
        {
            // The cache lifetime depends on the last known state: COOLDOWN while SACI is running
            // and RETRY_INTERVAL otherwise.
            double cacheDurationSeconds = SACIRunning ? COOLDOWN : RETRY_INTERVAL;
            if (_saciStatusCache != null && (DateTime.Now - _saciStatusCacheTime).TotalSeconds < cacheDurationSeconds)
            {
                return _saciStatusCache;
            }

            // The cache is checked again after taking the semaphore, because another caller may
            // have refreshed it while this one waited.
            await _saciCheckSemaphore.WaitAsync();
            try
            {
                if (_saciStatusCache != null && (DateTime.Now - _saciStatusCacheTime).TotalSeconds < cacheDurationSeconds)
                {
                    return _saciStatusCache;
                }
                if (SACIRunning)
                {
                    // While running, the caller gets an active result right away and the refresh
                    // runs in the background. Its continuation replaces only the cached object,
                    // using an inactive fallback when the proxy returns null, and leaves the
                    // timestamp as it is.
                    _clientADDProxyRequest.GetSaciAvailabilityAsync()
                        .ContinueWith(t => _saciStatusCache = t.Result
                            ?? new SaciAvailabilityResult
                            {
                                IsSaciInstalled = SACIInstalled,
                                IsActive = false,
                                Endpoint = SACIEndpoint
                            }, TaskScheduler.Default);
                    return new SaciAvailabilityResult
                    {
                        IsSaciInstalled = SACIInstalled,
                        IsActive = true,
                        Endpoint = SACIEndpoint
                    };
                }
                else
                {
                    Task<SaciAvailabilityResult> backgroundTask = _clientADDProxyRequest.GetSaciAvailabilityAsync();
                    Task[] tasks = new Task[] { backgroundTask, Task.Delay(TimeSpan.FromSeconds(5)) };
                    // The proxy call races a five-second delay. An answer after 2 s is cached and
                    // returned, while after 5 s an inactive result is returned and the late answer
                    // goes into the cache through the continuation.
                    Task completedTask = await Task.WhenAny(tasks);

                    if (ReferenceEquals(completedTask, backgroundTask))
                    {
                        _saciStatusCache = (await backgroundTask)
                            ?? new SaciAvailabilityResult
                            {
                                IsSaciInstalled = SACIInstalled,
                                IsActive = false,
                                Endpoint = SACIEndpoint
                            };
                        _saciStatusCacheTime = DateTime.Now;

                        // An empty endpoint in the answer keeps the previously known SACIEndpoint.
                        if (!string.IsNullOrEmpty(_saciStatusCache.Endpoint))
                        {
                            SACIEndpoint = _saciStatusCache.Endpoint;
                        }
                        // Updating SACIRunning switches the cache window used by the next call.
                        SACIRunning = _saciStatusCache.IsActive;

                        return _saciStatusCache;
                    }
                    backgroundTask.ContinueWith(t => _saciStatusCache = t.Result
                        ?? new SaciAvailabilityResult
                        {
                            IsSaciInstalled = SACIInstalled,
                            IsActive = false,
                            Endpoint = SACIEndpoint
                        }, TaskScheduler.Default);
                    return new SaciAvailabilityResult
                    {
                        IsSaciInstalled = SACIInstalled,
                        IsActive = false,
                        Endpoint = SACIEndpoint
                    };
                }
            }
            finally
            {
                // The semaphore is released on every return path, including the early cache hit
                // inside the try.
                _saciCheckSemaphore.Release();
            }
        }
        #endregion Backend Request Status Check
    }
}
