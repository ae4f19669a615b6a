using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.WinForms;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace IxreNex.WF.Services
{
    /// <summary>
    /// Servicio que encapsula WebView2 en WinForms y expone API modular.
    /// </summary>
    public class WebView2HostController : IDisposable
    {
        private WebView2 _webView;
        private readonly Control _parentControl;
        private Func<string, Task> _messageHandler;
        private TaskCompletionSource<bool> _pageLoadedTcs;
        private EventHandler<CoreWebView2NavigationCompletedEventArgs> _pageLoaded;
        private CoreWebView2NavigationCompletedEventArgs _lastNavigationArgs;
        public event EventHandler WebViewReadyForSignalR;
        public WebView2 WebView => _webView;
        public bool IsPageLoaded { get; private set; } = false;
        public event EventHandler<CoreWebView2NavigationCompletedEventArgs> PageLoaded
        {
            add
            {
                _pageLoaded += value;
                // When a handler subscribes after a successful load, it is called at once with the
                // args of the last completed navigation, so late subscribers still see the completion. The
                // combined _pageLoaded delegate is not re-raised; only the new handler runs.
                if (IsPageLoaded && _webView?.CoreWebView2 != null && _lastNavigationArgs != null)
                {
                    // Llamar inmediatamente si la página ya está cargada
                    // This runs on the subscriber's thread, inside the add accessor, before the +=
                    // expression returns to the caller.
                    value?.Invoke(this, _lastNavigationArgs);
                }
            }
            remove
            {
                _pageLoaded -= value;
            }
        }
        /// <summary>
        /// Before any retry this is an already-completed false task, not a pending one.
        /// </summary>
        public Task<bool> PageLoadedTask => _pageLoadedTcs?.Task ?? Task.FromResult(false);
        public WebView2HostController(Control parentControl)
        {
            _parentControl = parentControl ?? throw new ArgumentNullException(nameof(parentControl));
        }
        // URL de navegación que puede establecer el TestForm
        public string NavigationUrl { get; set; }
        // Evento para reportar progreso detallado
        public event Action<int, string> ProgressUpdated;
        private void ReportProgress(int percent, string message)
        {
            ProgressUpdated?.Invoke(percent, message);
        }
        /// <summary>
        /// Cada línea modifica solo WebView2. No toques controles compartidos globales.
        /// </summary>
        public async Task InitializeWebViewAsync(Func<string, Task> messageHandler)
        {
            try
            {
                ReportProgress(10, "Iniciando WebView2...");
                _messageHandler = messageHandler;
                
                // 1. Preparar environment
                var webViewDataPath = GetWebViewDataPath();
                var options = new CoreWebView2EnvironmentOptions
                {
                    AdditionalBrowserArguments = "--disable-features=msWebView2Cache --disable-background-timer-throttling"
                };
                
                ReportProgress(30, "Creando environment WebView2...");
                // The environment and the control's CreationProperties both name the same user
                // data folder. The environment passed to EnsureCoreWebView2Async takes precedence,
                // and keeping the two equal avoids a folder mismatch.
                var environment = await CoreWebView2Environment.CreateAsync(
                    browserExecutableFolder: null,
                    userDataFolder: webViewDataPath,
                    options: options
                );

                // 2. Configurar WebView2
                _webView = new WebView2
                {
                    CreationProperties = new CoreWebView2CreationProperties
                    {
                        UserDataFolder = webViewDataPath
                    }
                };

                // 3. Esperar inicialización
                ReportProgress(50, "Esperando inicializacion de CoreWebView2...");
                // CoreWebView2 is null until this completes, so every CoreWebView2 access below
                // must follow it.
                await _webView.EnsureCoreWebView2Async(environment);

                // 4. Configurar event handlers
                _webView.NavigationCompleted += WebView_NavigationCompleted;
                // Subscribing after initialization still catches the first navigation, because
                // navigation is only started later through Source.
                _webView.WebMessageReceived += WebView_WebMessageReceived;
                
                ReportProgress(70, "Configurando request handlers...");
                // 5. Configurar cache para todas las requests
                _webView.CoreWebView2.WebResourceRequested += (s, e) =>
                {
                    var headers = e.Request.Headers;
                    headers.SetHeader("Cache-Control", "no-cache, no-store, must-revalidate");
                    headers.SetHeader("Pragma", "no-cache");
                    // Expires "0" is the conventional way to mark a response as already stale.
                    headers.SetHeader("Expires", "0");
                };

                // 6. Habilitar logging y DevTools para debug
                ReportProgress(85, "Configurando DevTools...");
                _webView.CoreWebView2.Settings.AreDevToolsEnabled = true;
                _webView.CoreWebView2.Settings.AreDefaultContextMenusEnabled = true;
                _webView.CoreWebView2.Settings.IsStatusBarEnabled = true;
                _webView.CoreWebView2.Settings.IsZoomControlEnabled = true;
                // With the built-in error page off, a failed navigation shows a blank page.
                // Recovery then relies on NavigationCompleted and RetryLastNavigation.
                _webView.CoreWebView2.Settings.IsBuiltInErrorPageEnabled = false;

                ReportProgress(95, "Finalizando configuracion...");
                // 7. Ocultar y preparar para navegación
                _webView.Hide();
                // The control is created hidden and is not added to _parentControl here; the
                // caller must place it and show it.
                _webView.Dock = DockStyle.Fill;
                ReportProgress(100, "WebView2 listo para navegacion");
                
                // Dispara el evento para que NotificadorClienteLib se conecte SOLO cuando WebView2 esté listo
                WebViewReadyForSignalR?.Invoke(this, new EventArgs());
            }
            catch (Exception ex)
            {
                ReportProgress(0, $"Error en inicializacion: {ex.Message}");
                // The error is rethrown after reporting 0%. A partially built _webView is left in
                // place.
                throw;
            }
        }

        private string GetWebViewDataPath()
        {
            var userAppDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "IxreNex", "WebView2Data");
            var localAppDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "IxreNex", "WebView2Cache");
            // Spaces are replaced so the folder name for the final fallback has no spaces.
            var tempPath = Path.Combine(Path.GetTempPath(), "WebView2_" + Environment.UserName.Replace(" ", "_"));
            
            try
            {
                Directory.CreateDirectory(userAppDataPath);
                // A write-and-delete probe confirms the folder is writable, not just creatable.
                // Any failure falls through to the next location.
                var testFile = Path.Combine(userAppDataPath, "test.txt");
                File.WriteAllText(testFile, "test");
                File.Delete(testFile);
                return userAppDataPath;
            }
            catch { }
            
            try
            {
                Directory.CreateDirectory(localAppDataPath);
                // This fallback is not write-tested, only created.
                return localAppDataPath;
            }
            catch { }
            
            // Last resort without a catch: if the temp folder cannot be created either, the
            // exception reaches InitializeWebViewAsync.
            Directory.CreateDirectory(tempPath);
            return tempPath;
        }

        /// <summary>
        /// Detecta si la aplicación se está ejecutando en un entorno VDI
        /// </summary>
        private bool DetectVDIEnvironment()
        {
            try
            {
                // Any one of these variables being non-empty counts as a virtual session.
                // SESSIONNAME is usually set on local consoles too, so this check can return true
                // on ordinary desktops.
                var vdiIndicators = new[] 
                { 
                    "TERM_PROGRAM",
                    "WT_SESSION", 
                    "VSCODE_IPC_HOOK", 
                    "Citrix", 
                    "VMware", 
                    "TERMINALSERVER", 
                    "SESSIONNAME",
                    "CLIENTNAME"
                };

                foreach (var indicator in vdiIndicators)
                {
                    if (!string.IsNullOrEmpty(Environment.GetEnvironmentVariable(indicator)))
                    {
                        return true;
                    }
                }

                // Detectar sesión de terminal remoto
                bool isTerminalSession = SystemInformation.TerminalServerSession;
                // This is reached only when none of the variables is set.
                return isTerminalSession;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Verifica estabilización de parent control específicamente en VDI para evitar .Handle crashes
        /// </summary>
        private async Task VerifyParentControlInVDI()
        {
            Console.WriteLine($"[WF] Verificando estabilización de parent control en VDI...");
            
            if (_parentControl.IsDisposed)
            {
                throw new InvalidOperationException("Parent control fue disposed");
            }

            // En VDI, el parent control podrá tener Handle = 0 pero aún ser válido
            // No bloqueamos por Handle = 0, solo contamos estabilización para logging
            int stableChecks = 0;
            for (int i = 0; i < 10; i++)
            {
                // The check needs 5 consecutive passes; any failed pass resets the count. With 10
                // tries at 50 ms, this waits at most about half a second, and it never throws for
                // instability.
                if (_parentControl.Visible && _parentControl.Parent != null)
                {
                    stableChecks++;
                    // Reading Handle here forces handle creation on the parent control.
                    Console.WriteLine($"[WF] Parent control estabilización {stableChecks}/5 - Visible: {_parentControl.Visible}, Handle: {_parentControl.Handle}");
                    // The method returns early once the fifth consecutive pass is reached.
                    if (stableChecks >= 5)
                    {
                        Console.WriteLine($"[WF] Parent control estable confirmado - Continuando sin verificar Handle (VDI compatible)");
                        return;
                    }
                }
                else
                {
                    stableChecks = 0;
                     Console.WriteLine($"[WF] Parent control NO estable - Visible: {_parentControl.Visible}, Parent: {_parentControl.Parent != null}");
                }
                await Task.Delay(50);
            }
            
            Console.WriteLine($"[WF] Parent control no estabilizó, pero continuando en modo VDI compatible");
        }

        /// <summary>
        /// Obtiene directorio caché seguro para VDI evitando Documents crossing UNC
        /// </summary>
        private string GetVDISafeCachePath()
        {
            // Detectar entorno VDI
            bool isVDIEnvironment = DetectVDIEnvironment();
            
            string tempCachePath;
            if (isVDIEnvironment)
            {
                // En VDI: usar CommonApplicationData evitando Documents/UNC
                tempCachePath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                
                // Verificar que CommonApplicationData exista
                if (string.IsNullOrEmpty(tempCachePath) || !Directory.Exists(tempCachePath))
                {
                    tempCachePath = Path.GetTempPath();
                }
            }
            else
            {
                // No VDI: seguir estándar Windows
                tempCachePath = Path.GetTempPath();
            }
            
            // Crear ruta única por usuario para máximo aislamiento
            var cachePath = Path.Combine(tempCachePath, "WebView2Cache", $"{Environment.UserName}_{Environment.MachineName}_{Guid.NewGuid():N}");
            
            Directory.CreateDirectory(cachePath);
            return cachePath;
        }

        /// <summary>
        /// Configura argumentos específicos para browser VDI optimizando para performance y cache
        /// </summary>
        private string GetVDIBrowserArguments(bool isVDIEnvironment)
        {
            var arguments = new List<string>();
            
            if (isVDIEnvironment)
            {
                // Argumentos optimizados para VDI performance
                arguments.Add("--disable-features=msWebView2Cache");
                arguments.Add("--disable-background-timer-throttling");
                arguments.Add("--disable-component-update");
                arguments.Add("--no-first-run");
                arguments.Add("--disable-extensions");
                arguments.Add("--disable-plugins");
                arguments.Add("--disable-background-networking");
                arguments.Add("--disable-sync");
                arguments.Add("--metrics-recording-only");
                arguments.Add("--disable-default-apps");
                arguments.Add("--disable-prerender-local-predictor");
                arguments.Add("--disable-translate");
                arguments.Add("--disable-logging");
                arguments.Add("--disable-dev-shm-usage");
                arguments.Add("--disable-accelerated-2d-canvas");
                arguments.Add("--disable-gpu"); // VDI ideal: usar CPU rendering evitar GPU passthrough issues
                arguments.Add("--max-old-space-size=1024"); // Limitar memoria VDI
            }
            else
            {
                // Argumentos estándar para PC local
                arguments.Add("--disable-features=msWebView2Cache");
                arguments.Add("--disable-background-timer-throttling");
            }
            
            // The arguments are joined with single spaces into the one string that
            // AdditionalBrowserArguments expects.
            var result = string.Join(" ", arguments);
            return result;
        }

        /// <summary>
        /// Configura WebView2 Settings específicas para performance en VDI
        /// </summary>
        private void ConfigureWebViewForVDIPerformance(bool isVDIEnvironment)
        {
            // This is a no-op on local PCs and before CoreWebView2 exists.
            if (!isVDIEnvironment || _webView?.CoreWebView2 == null) return;

            try
            {
                // Optimizaciones de performance para VDI
                _webView.CoreWebView2.Settings.IsStatusBarEnabled = false;            // Evitar UI overhead
                _webView.CoreWebView2.Settings.AreDefaultContextMenusEnabled = false; // Limitar context menus
                _webView.CoreWebView2.Settings.IsZoomControlEnabled = false;           // Sin zoom controls
                _webView.CoreWebView2.Settings.IsBuiltInErrorPageEnabled = false;     // Sin browser error pages
            }
            catch (Exception ex)
            {
                Console.WriteLine($"{DateTime.Now:HH:mm:ss} [WF] Error configurando VDI performance: {ex.Message}");
            }
        }

        /// <summary>
        /// Cleanup estructurado cuando falla inicialización
        /// </summary>
        private void CleanupOnError()
        {
            try
            {
                if (_webView != null)
                {
                    // Stop runs before Dispose so any pending navigation ends first. The field is
                    // set to null so Dispose does not run twice.
                    _webView.Stop();
                    _webView.Dispose();
                    _webView = null;
                }
            }
            catch (Exception cleanupEx)
            {
                Console.WriteLine($"{DateTime.Now:HH:mm:ss} [WF] Error en limpieza: {cleanupEx.Message}");
            }
        }

        private void SetupWebViewLayout()
        {
            _webView.Hide();
            _webView.Dock = DockStyle.Fill;
        }

        private void WebView_NavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
        {
            // A failed navigation sets IsPageLoaded back to false, so a later subscriber receives
            // no immediate callback after an error.
            IsPageLoaded = e.IsSuccess;
            _lastNavigationArgs = e;
            // The completion source is completed only once. Only RetryLastNavigation creates it,
            // so PageLoadedTask yields false until the first retry, and navigations before that
            // are never awaited through it.
            if (_pageLoadedTcs != null && !_pageLoadedTcs.Task.IsCompleted)
            {
                _pageLoadedTcs.SetResult(e.IsSuccess);
            }
            _pageLoaded?.Invoke(this, e);
        }

        private void WebView_WebMessageReceived(object sender, CoreWebView2WebMessageReceivedEventArgs e)
        {
            if (_messageHandler != null)
            {
                string message = e.TryGetWebMessageAsString();
                // The returned task is not awaited, so exceptions from an async handler are not
                // observed here. TryGetWebMessageAsString returns null when the page posted a
                // non-string (JSON object) message.
                _messageHandler(message);
            }
        }

        /// <summary>
        /// Navega a URL específica con anti-cache agresivo
        /// </summary>
        private void NavigateToUrl(string url)
        {
            // Agregar parámetro anti-cache único para forzar refresh
            var antiCacheUrl = url.Contains("?") 
                ? $"{url}&nocache={Guid.NewGuid()}" 
                : $"{url}?nocache={Guid.NewGuid()}";
            
            // new Uri throws UriFormatException when the URL is relative or malformed.
            _webView.Source = new Uri(antiCacheUrl);
        }

        /// <summary>
        /// Libera el WebView2
        /// </summary>
        public void Dispose()
        {
            // Dispose is safe to call more than once, because the field is set to null. Event
            // handlers are not detached here.
            if (_webView != null)
            {
                _webView.Dispose();
                _webView = null;
            }
        }

        /// <summary>
        /// Expone método para reintentar la última navegación
        /// </summary>
        public void RetryLastNavigation()
        {
            if (_webView?.CoreWebView2 != null)
            {
                // The state is reset before Reload so that the next NavigationCompleted completes
                // the new task source. The call is silently ignored before initialization.
                IsPageLoaded = false;
                _pageLoadedTcs = new TaskCompletionSource<bool>();
                _webView.CoreWebView2.Reload();
            }
        }
    }
}
