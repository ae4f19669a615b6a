using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.AspNet.SignalR.Client;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.WinForms;
using Newtonsoft.Json;
using IxreNex.Abstractions.Connect;
using IxreNex.ADD;
using IxreNex.Common;
using IxreNex.Models;
using IxreNex.Models.Cliente;
using IxreNex.Models.Connect;
using IxreNex.Models.SACI;
using IxreNex.Models.Storage;
using IxreNex.Models.Storage.Data;
using IxreNex.Models.Storage.Descargas;
using IxreNex.WF.Communication;
using IxreNex.WF.Communication.DownloadService;
using IxreNex.WF.Services;

namespace IxreNex.WF.Forms
{
    /// <summary>
    /// Estado, arranque y servicios de la ventana principal: la página WebView2, las conexiones a
    /// los hubs del servicio y lo que los servicios de la página llaman del formulario.
    /// </summary>
    public partial class frmMain : Form, IDownloadFormHandler, IMainFormContext
    {
        #region Campos
        // Intervalo del monitor de la conexión (ms) e intentos de conexión antes de reiniciar el servicio.
        private const int REINTENTOS = 30000;
        private const int MAX_CONNECTION_ATTEMPTS = 3;
        // Vigencia (segundos) del estado de SACI en caché: activo / inactivo.
        private const int COOLDOWN = 60;
        private const int RETRY_INTERVAL = 15;
        // Cada cuánto corre el ciclo del proceso automático de la empresa abierta.
        private static readonly TimeSpan INTERVALO_PROCESO_AUTOMATICO = TimeSpan.FromMinutes(5);

        private readonly bool _DEBUG;

        public WebView2HostController _webViewManager;
        public ADDServiceProxy _clientADDProxyRequest;
        public CompanyServiceProxy _clientCompanyProxyRequest;
        public CompanyServiceProxy _clientCompanyProxyBackground;
        public DownloadServiceProxy _clientDownloadProxyRequest;
        private HubConnection _hubConnection;
        private HubConnection _hubConnectionBackground;
        private readonly TaskCompletionSource<bool> _signalRReadyTcs = new TaskCompletionSource<bool>();
        private readonly ConcurrentQueue<Func<Task>> _signalRCallQueue = new ConcurrentQueue<Func<Task>>();
        private System.Windows.Forms.Timer _monitorTimerHubConnection;
        private readonly Dictionary<Guid, bool> _snackbarFielOpenCompany = new Dictionary<Guid, bool>();
        private SaciAvailabilityResult _saciStatusCache;
        private DateTime _saciStatusCacheTime;
        private readonly SemaphoreSlim _saciCheckSemaphore = new SemaphoreSlim(1, 1);
        private CompanyProfileService _companyProfileService;
        private readonly WebViewMessageRouter _router;
        private DownloadReconciliationService _reconciliationService;
        private ADDServiceClientPush _ADDClientPush;
        private DownloadServiceClientPush _DownloadClientPush;
        private CompanyServiceClientPush _CompanyClientPush;

        public Impersonator _impersonator = new Impersonator();
        public FunctionsADBDCompanies _functionsADBDCompanies;
        public DownloadBrowserClient _browserClient;
        public Guid g_CurrentDataBaseADBD = Guid.Empty;

        public CfdiSearchFilters filtros = new CfdiSearchFilters();
        public Guid guidCompany = Guid.Empty;
        public Guid? DSLID { get; set; }
        public Guid GuidCompanySelected = Guid.Empty;
        private CurrentCompany _selectedCompany = new CurrentCompany();
        public CurrentCompany CurrentCompany
        {
            get => _selectedCompany;
            set
            {
                _selectedCompany = value;
                Global.DataStore.Select(value);
            }
        }
        public CurrentCompany _currentCompany = new CurrentCompany();
        public List<CompaniesData> CompaniesList = new List<CompaniesData>();

        public bool SACIRunning { get; set; }
        public bool SACIInstalled { get; set; }
        public string SACIEndpoint { get; set; } = string.Empty;
        public string SACIDirectory { get; set; } = string.Empty;
        #endregion

        public frmMain(string[] args)
        {
#if DEBUG
            _DEBUG = true;
#endif
            InitializeComponent();
            _router = new WebViewMessageRouter(this);
            Load += frmMain_Load;
        }

        #region Página (WebView2)
        /// <summary>
        /// Crea el control WebView2, lo coloca en la ventana y enlaza los mensajes de la página.
        /// </summary>
        private async Task LoadWebViewPageAsync()
        {
            UpdateProgress(5, "Cargando interfaz...");
            await InitializeWebViewForCurrentCompany();
            if (_webViewManager?.WebView == null)
            {
                return;
            }
            _functionsADBDCompanies = new FunctionsADBDCompanies(_webViewManager.WebView);
            _browserClient = new DownloadBrowserClient(_webViewManager.WebView);
            Controls.Add(_webViewManager.WebView);
            _webViewManager.WebView.BringToFront();
            _webViewManager.WebView.WebMessageReceived += WebView_WebMessageReceived;
            _webViewManager.WebView.Show();
            // Sin dirección de página configurada no se navega.
            if (!string.IsNullOrEmpty(_webViewManager.NavigationUrl))
            {
                _webViewManager.WebView.Source = new Uri(_webViewManager.NavigationUrl);
            }
        }

        /// <summary>
        /// Los mensajes de la página llegan por WebView_WebMessageReceived; aquí sólo quedan en la
        /// salida del programa.
        /// </summary>
        private Task UpdateFileContent(string message)
        {
            Console.WriteLine($"[{DateTime.Now:HH:mm:ss.fff}] [WF] Mensaje de la página: {message}");
            return Task.CompletedTask;
        }

        private void WebViewManager_PageLoaded(object sender, CoreWebView2NavigationCompletedEventArgs e)
        {
            UpdateProgress(100, e.IsSuccess ? "Página cargada." : $"La página no cargó: {e.WebErrorStatus}");
        }

        private void HandleVDIError(Exception ex)
        {
            ExceptionManager.ManageException(ex, $"No se pudo iniciar la interfaz WebView2: {ex.Message}");
            UpdateProgress(0, "No se pudo iniciar la interfaz.");
        }

        public void UpdateProgress(int percent, string message)
        {
            if (IsDisposed)
            {
                return;
            }
            if (InvokeRequired)
            {
                BeginInvoke((MethodInvoker)(() => UpdateProgress(percent, message)));
                return;
            }
            Console.WriteLine($"[{DateTime.Now:HH:mm:ss.fff}] [WF] {percent}% {message}");
            pbLoading.Value = Math.Max(pbLoading.Minimum, Math.Min(pbLoading.Maximum, percent));
            lblLoading.Text = message;
        }

        public void Handle_WVBrowser_CoreUpdated(string script)
        {
            _ = _webViewManager.WebView.CoreWebView2.ExecuteScriptAsync(script);
        }

        public Form GetMainForm()
        {
            return IsDisposed ? null : this;
        }
        #endregion

        #region Servicio y conexión
        /// <summary>
        /// Dirección de los hubs del servicio (ServiceAddress).
        /// </summary>
        private SignalRClientConfig GetSignalRConfiguration(bool debug)
        {
            int port = ServiceAddress.GetPort();
            return new SignalRClientConfig
            {
                Port = port,
                BaseAddress = $"http://localhost:{port}/"
            };
        }

        /// <summary>
        /// Si nadie escucha en el puerto del servicio, intenta iniciarlo.
        /// </summary>
        private async Task EnsureBackendRunningAsync()
        {
            UpdateProgress(20, "Verificando el servicio...");
            int port = GetSignalRConfiguration(_DEBUG).Port;
            if (IsPortListening(port))
            {
                return;
            }
            if (TryReviveService())
            {
                await Task.Delay(TimeSpan.FromSeconds(5));
            }
        }

        private static bool IsPortListening(int port)
        {
            try
            {
                using (var client = new TcpClient())
                {
                    return client.ConnectAsync("localhost", port).Wait(1000) && client.Connected;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Inicia el servicio (IxreNex.XMLService.exe junto al programa); false si no está o no arranca.
        /// </summary>
        private bool TryReviveService()
        {
            try
            {
                string servicePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "IxreNex.XMLService.exe");
                if (!File.Exists(servicePath))
                {
                    ApplicationLogger.LogInformation($"No se encontró el servicio en {servicePath}");
                    return false;
                }
                // Bajo Mono el servicio se inicia con el mismo ejecutable de Mono.
                bool mono = Type.GetType("Mono.Runtime") != null;
                var startInfo = new ProcessStartInfo(mono ? "mono" : servicePath, mono ? $"\"{servicePath}\"" : string.Empty)
                {
                    UseShellExecute = false,
                    WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory
                };
                return Process.Start(startInfo) != null;
            }
            catch (Exception ex)
            {
                ApplicationLogger.LogException("No se pudo iniciar el servicio", ex);
                return false;
            }
        }

        private void SubscribeHubReconnected()
        {
            _hubConnection.Reconnected += () =>
            {
                ApplicationLogger.LogInformation("Conexión con el servidor restablecida.");
                UpdateProgress(100, "Conexión establecida con el servidor.");
            };
        }

        /// <summary>
        /// Si la conexión quedó cerrada, la vuelve a abrir y pone a correr lo que esperaba en cola.
        /// </summary>
        private async void MonitorHubConnectionAsync(object sender, EventArgs e)
        {
            if (_hubConnection == null || _hubConnection.State != ConnectionState.Disconnected)
            {
                return;
            }
            try
            {
                UpdateProgress(50, "Reconectando con el servidor...");
                await _hubConnection.Start();
                UpdateProgress(100, "Conexión establecida con el servidor.");
            }
            catch (Exception ex)
            {
                ApplicationLogger.LogException("No se pudo reconectar con el servidor", ex);
            }
        }

        private void HandleSchemaProgress(SchemaUpdateProgressEventArgs e)
        {
            if (_webViewManager?.WebView?.CoreWebView2 == null || e == null)
            {
                return;
            }
            string json = JsonConvert.SerializeObject(e, Formatting.None);
            BeginInvoke((MethodInvoker)(() => _webViewManager.WebView.CoreWebView2.PostWebMessageAsJson(json)));
        }

        private void SACIStatusChanged(bool isSaciInstalled, bool isActive, string endpoint, string tempDirectory)
        {
            SACIInstalled = isSaciInstalled;
            SACIRunning = isActive;
            if (!string.IsNullOrEmpty(endpoint))
            {
                SACIEndpoint = endpoint;
            }
            if (!string.IsNullOrEmpty(tempDirectory))
            {
                SACIDirectory = tempDirectory;
            }
            _saciStatusCache = new SaciAvailabilityResult { IsSaciInstalled = isSaciInstalled, IsActive = isActive, Endpoint = SACIEndpoint };
            _saciStatusCacheTime = DateTime.Now;
        }

        public Task<SaciAvailabilityResult> GetSaciStatusAsync()
        {
            return CheckSaciAvailabilityCachedAsync();
        }
        #endregion

        #region Menú de la página
        private async Task About(string url)
        {
            await new AboutService(this).ShowAboutDataAsync(url);
        }

        /// <summary>
        /// Abre un archivo, carpeta o dirección con el programa que el sistema tenga para ello.
        /// </summary>
        private void AbrirRecurso(string path)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(path))
                {
                    return;
                }
                Process.Start(new ProcessStartInfo(path) { UseShellExecute = true });
            }
            catch (Exception ex)
            {
                ExceptionManager.ManageException(ex, $"No se pudo abrir {path}: {ex.Message}");
            }
        }

        private async Task ManageCompanySelectionService(Guid companyGuid, bool showLoadingPanel)
        {
            try
            {
                var companyGridManager = new CompanyGridManager(this);
                await companyGridManager.SelectCompanyAndValidate(companyGuid, showLoadingPanel);
            }
            catch (Exception ex)
            {
                ExceptionManager.ManageException(ex, $"{MethodBase.GetCurrentMethod()}Error al seleccionar la empresa: {ex.Message}");
            }
        }

        private async Task ManageCompanyCreationService(string companyForm)
        {
            try
            {
                await _companyProfileService.SaveCompanyProfile(this, CurrentCompany?.CompanyGuid ?? Guid.Empty, companyForm);
            }
            catch (Exception ex)
            {
                ExceptionManager.ManageException(ex, $"{MethodBase.GetCurrentMethod()}Error al guardar la empresa: {ex.Message}");
            }
        }

        public Task<string> ShowOpenFileDialogInSTAThreadAsync(string documentType)
        {
            return RunInSTAThreadAsync(() =>
            {
                using (var dialog = new OpenFileDialog())
                {
                    dialog.Filter = string.Equals(documentType, "key", StringComparison.OrdinalIgnoreCase)
                        ? "Llave privada (*.key)|*.key"
                        : "Certificado (*.cer)|*.cer";
                    return dialog.ShowDialog() == DialogResult.OK ? dialog.FileName : string.Empty;
                }
            });
        }

        public Task<string> ShowFolderDialogInSTAThreadAsync()
        {
            return RunInSTAThreadAsync(() =>
            {
                using (var dialog = new FolderBrowserDialog())
                {
                    return dialog.ShowDialog() == DialogResult.OK ? dialog.SelectedPath : string.Empty;
                }
            });
        }

        private static Task<string> RunInSTAThreadAsync(Func<string> dialog)
        {
            var tcs = new TaskCompletionSource<string>();
            var thread = new Thread(() =>
            {
                try
                {
                    tcs.TrySetResult(dialog());
                }
                catch (Exception ex)
                {
                    tcs.TrySetException(ex);
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            return tcs.Task;
        }

        public void LogException(string message, Exception ex)
        {
            ApplicationLogger.LogException(message, ex);
        }
        #endregion

        #region Empresa seleccionada
        public async Task FielValidatorOpenCompany(CompaniesData company)
        {
            await CheckAndPromptCompanyFielStatusAsync(company);
        }

        /// <summary>
        /// La validación de la FIEL contra el ADD depende de que SACI esté activo: actualiza ese
        /// estado (la FIEL misma la revisa FielValidatorOpenCompany).
        /// </summary>
        public async Task FielValidationAsync()
        {
            await CheckSaciAvailabilityCachedAsync();
        }

        public Task FielVaidatorADDBackground()
        {
            _signalRCallQueue.Enqueue(() => CheckSaciAvailabilityCachedAsync());
            return Task.CompletedTask;
        }

        /// <summary>
        /// Empieza a conciliar las solicitudes de la empresa abierta con el servicio.
        /// </summary>
        public void SearchCurrentMetadataDB()
        {
            CompaniesData company = CurrentCompany?.CompanyData;
            if (company == null)
            {
                return;
            }
            guidCompany = company.CompanyGuid;
            DSLID = company.DSLID;
            _reconciliationService?.Start(company.RFC, company.CompanyGuid);
        }

        /// <summary>
        /// Estado del proceso automático de la empresa abierta en el servicio: si tiene una
        /// solicitud en proceso, la tabla de solicitudes se vuelve a cargar.
        /// </summary>
        public async Task verificarEstadoProcesoAutomaticoAsync()
        {
            CompaniesData company = CurrentCompany?.CompanyData;
            if (company == null || _clientDownloadProxyRequest == null)
            {
                return;
            }
            List<CompanyDownloadRequestStatus> status = await _clientDownloadProxyRequest.GetOverallRequestStatus();
            CompanyDownloadRequestStatus companyStatus = status?.FirstOrDefault(s => s.CompanyGuid == company.CompanyGuid);
            if (!string.IsNullOrEmpty(companyStatus?.lastRequestOnProcess))
            {
                await LoadDowloadRequestTablesAsync(_clientDownloadProxyRequest);
            }
        }

        /// <summary>
        /// Pide al servicio que atienda la siguiente tarea pendiente (su revisión periódica).
        /// </summary>
        public async Task obtenerSiguienteTareaAsync()
        {
            if (_clientDownloadProxyRequest != null)
            {
                await _clientDownloadProxyRequest.PeriodicCheck();
            }
        }

        /// <summary>
        /// Ciclo del proceso automático: mientras la misma empresa siga abierta y tenga la descarga
        /// automática, cada INTERVALO_PROCESO_AUTOMATICO pide la siguiente tarea y revisa su estado.
        /// </summary>
        public async Task TimerProcessAutomatic()
        {
            Guid companyGuid = CurrentCompany?.CompanyData?.CompanyGuid ?? Guid.Empty;
            while (companyGuid != Guid.Empty && !IsDisposed
                   && CurrentCompany?.CompanyData?.CompanyGuid == companyGuid
                   && CurrentCompany.CompanyData.EsDescargaAutomatica)
            {
                await Task.Delay(INTERVALO_PROCESO_AUTOMATICO);
                try
                {
                    await obtenerSiguienteTareaAsync();
                    await verificarEstadoProcesoAutomaticoAsync();
                }
                catch (Exception ex)
                {
                    ApplicationLogger.LogException("Error en el ciclo del proceso automático", ex);
                }
            }
        }

        public async Task LoadDowloadRequestTablesAsync(DownloadServiceProxy proxy)
        {
            if (CurrentCompany?.CompanyData == null)
            {
                return;
            }
            await new DownloadRequestTableManager(this).RefreshDownloadRequestsTable(CurrentCompany.CompanyData.CompanyGuid);
        }

        public async Task LoadContentAsync(Func<WebView2, Func<string, Task>, string, Task> createBackgroundMethod)
        {
            CompaniesData company = CurrentCompany?.CompanyData;
            if (company == null)
            {
                return;
            }
            await createBackgroundMethod(_webViewManager.WebView, async _ => await CheckAndPromptCompanyFielStatusAsync(company), company.RFC);
        }

        /// <summary>
        /// Corre un método de la página en segundo plano; los errores quedan en la bitácora.
        /// </summary>
        public Task CreateBackgroundMethodAsync<T>(WebView2 webView, Func<T, Task> method, T argument)
        {
            return Task.Run(async () =>
            {
                try
                {
                    await method(argument);
                }
                catch (Exception ex)
                {
                    ExceptionManager.ManageException(ex, $"{MethodBase.GetCurrentMethod()}Error interno: {ex.Message}");
                }
            });
        }

        private bool ShouldProcessDownloadNotification(Guid companyGuid)
        {
            return CurrentCompany?.CompanyData != null && CurrentCompany.CompanyData.CompanyGuid == companyGuid;
        }
        #endregion

        #region IMainFormContext
        Guid IMainFormContext.CompanyGuid { get => guidCompany; set => guidCompany = value; }
        public bool HasCompany => CurrentCompany != null && CurrentCompany.HasCompany;
        public CfdiSearchFilters CurrentFilters { get => filtros; set => filtros = value; }
        public eAcceso Acceso { get; private set; }
        public string CurrentRFC => CurrentCompany?.CompanyData?.RFC;
        SelectedCompany IMainFormContext.CurrentCompany
        {
            get => CurrentCompany;
            set => CurrentCompany = value == null ? null : new CurrentCompany(value);
        }
        public Form MainForm => this;
        public WebView2 WebView => _webViewManager?.WebView;
        public CompanyServiceProxy CompanyProxy => _clientCompanyProxyRequest;
        public IHubDownloadService DownloadProxy => _clientDownloadProxyRequest;
        public ADDServiceProxy ADDProxy => _clientADDProxyRequest;

        public Task<string> ShowOpenFileDialogAsync(string documentType) => ShowOpenFileDialogInSTAThreadAsync(documentType);

        public Task<string> ShowFolderDialogAsync() => ShowFolderDialogInSTAThreadAsync();

        public void OpenResource(string path) => AbrirRecurso(path);

        public async Task SendToFrontendAsync(string functionName, string jsonPayload)
        {
            if (_webViewManager?.WebView?.CoreWebView2 == null)
            {
                return;
            }
            await _webViewManager.WebView.CoreWebView2.ExecuteScriptAsync($"{functionName}({jsonPayload});");
        }
        #endregion
    }
}
