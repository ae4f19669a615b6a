/*
 * Keeps a SignalR hub connection to a local server alive. ConnectWithRetriesAsync builds the
 * connection through ConnectAsync, which reads the port from a signal.dat file or settings. It
 * then attaches Closed, Reconnected and Error handlers and starts a 30-second health timer, and
 * ConnectionStarted lets callers await the first outcome. A Closed event or a failed health ping
 * runs ReconnectWithRetriesAsync, which repeats the same build steps with exponential back-off.
 * Connection, HubProxy, the timer, the token source and the last-success time are shared by all
 * these paths, and Dispose tears them down in order.
 */
using Microsoft.AspNet.SignalR.Client;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.IO;
using Newtonsoft.Json;
using System.Configuration;
using Newtonsoft.Json.Linq;
using System.Security.Authentication;
using IxreNex.Abstractions.Connect;
using IxreNex.Common;

namespace IxreNex.WF.Communication
{
    public class ADDServiceConnection<TClientInterface> : IDisposable
        where TClientInterface : class, IADDServicePush
    {
        private readonly string _hubName;
        /// <summary>
        /// Registered on each new HubProxy in ConnectAsync, so pushes keep reaching it after a
        /// reconnect.
        /// </summary>
        private readonly TClientInterface _handler;
        /// <summary>
        /// Bounds both retry loops; with the default of 5, each loop makes at most five connection
        /// attempts.
        /// </summary>
        private readonly int _maxRetries;
        private readonly int _retryDelayMilliseconds;
        private CancellationTokenSource _cts;
        private System.Timers.Timer _connectionMonitorTimer;
        /// <summary>
        /// Set when a connection starts or a ping succeeds; CheckConnectionHealth pings only when
        /// this is more than 60 seconds old.
        /// </summary>
        private DateTime _lastSuccessfulCommunication = DateTime.MinValue;

        public HubConnection Connection { get; private set; }
        public IHubProxy HubProxy { get; private set; }
        /// <summary>
        /// Returns a completed task until ConnectWithRetriesAsync creates the completion source.
        /// After that it completes on the first successful connect, faults when the first loop runs
        /// out of attempts, or is canceled by Dispose.
        /// </summary>
        public Task ConnectionStarted => _connectionStartedTcs?.Task ?? Task.CompletedTask;
        private TaskCompletionSource<bool> _connectionStartedTcs;
        private bool _disposed = false;

        /// <summary>
        /// Only stores settings; nothing connects until ConnectWithRetriesAsync is called.
        /// </summary>
        public ADDServiceConnection(string hubName, TClientInterface handler, int maxRetries = 5, int retryDelayMilliseconds = 2000)
        {
            _hubName = hubName;
            _handler = handler;
            _maxRetries = maxRetries;
            _retryDelayMilliseconds = retryDelayMilliseconds;
        }

        private string GetSignalRBaseAddress()
        {
            // The port file lives in the DbLocation folder, or in the application folder when that
            // setting is absent.
            string dbLocation = ConfigurationManager.AppSettings["DbLocation"] ?? AppDomain.CurrentDomain.BaseDirectory;
            string signalRFilePath = Path.Combine(dbLocation, "signal.dat");
            int defaultPort = Conversions.ToInt(ConfigurationManager.AppSettings["SignalRPort"], 2325);

            try
            {
                if (File.Exists(signalRFilePath))
                {
                    var jsonContent = File.ReadAllText(signalRFilePath);
                    var jObject = JObject.Parse(jsonContent);
                    if (jObject != null && jObject["Port"] != null)
                    {
                        int port = (int)jObject["Port"];
                        if (port > 0 && port <= 65535)
                        {
                            return $"http://localhost:{port}/";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error leyendo configuración de SignalR: {ex.Message}. Usando puerto por defecto: {defaultPort}");
            }
            return $"http://localhost:{defaultPort}/";
        }

        private async Task ConnectAsync(CancellationToken token)
        {
            try
            {
                // Connection is cleared before the old one is disposed, so a Closed event raised
                // by that disposal fails the reference check in the Closed handler and starts no
                // reconnect loop.
                var previousConnection = Connection;
                Connection = null;
                previousConnection?.Dispose();

                string baseAddress = GetSignalRBaseAddress();
                Console.WriteLine($"Conectando a SignalR en: {baseAddress}");
                Connection = new HubConnection(baseAddress);
                Connection.TraceLevel = TraceLevels.All;
                Connection.TraceWriter = Console.Out;
                // The proxy and push handlers are set up before Start, because the SignalR client
                // needs hub proxies created before the connection starts.
                HubProxy = Connection.CreateHubProxy(_hubName);
                if (_handler is IADDServicePush pushHandler)
                {
                    ADDServiceBinding.RegisterADDPushHandlers(HubProxy, pushHandler);
                }
                await Connection.Start().ConfigureAwait(false);
                // Counts as the latest successful communication, so the first health ping comes at
                // least 60 seconds later.
                _lastSuccessfulCommunication = DateTime.Now;
            }
            catch (Exception)
            {
                throw;
            }
        }

        private void SetupConnectionEvents()
        {
            // Captures this particular connection so the Closed handler can compare it with the
            // current one.
            var connection = Connection;
            Connection.Closed += async () =>
            {
                // A connection that has already been replaced does not start another loop.
                if (!ReferenceEquals(connection, Connection)) return;
                try
                {
                    // Reconnection runs inside the event handler, and its failures are only
                    // logged.
                    await ReconnectWithRetriesAsync(_cts.Token);
                }
                catch (Exception ex)
                {
                    Console.WriteLine($"Error en reconexión: {ex.Message}");
                }
            };
            Connection.Reconnected += () => Console.WriteLine($"Reconectado a SignalR.");
            Connection.Error += (ex) => Console.WriteLine($"Error en la conexión: {ex.Message}");
        }

        private void StartConnectionMonitoring()
        {
            // Any earlier timer is stopped and disposed first, so repeated connects leave a single
            // timer running.
            if (_connectionMonitorTimer != null)
            {
                try { _connectionMonitorTimer.Stop(); } catch { }
                try { _connectionMonitorTimer.Dispose(); } catch { }
                _connectionMonitorTimer = null;
            }
            _connectionMonitorTimer = new System.Timers.Timer(TimeSpan.FromSeconds(30).TotalMilliseconds);
            _connectionMonitorTimer.AutoReset = true;
            // Each tick runs the check on the thread pool, and AutoReset repeats it every 30
            // seconds.
            _connectionMonitorTimer.Elapsed += (sender, e) => Task.Run(async () => await CheckConnectionHealth());
            _connectionMonitorTimer.Start();
        }

        private async Task CheckConnectionHealth()
        {
            // Only a connected link is pinged; other states are left to the connection events.
            if (Connection?.State != ConnectionState.Connected)
                return;

            if (DateTime.Now - _lastSuccessfulCommunication > TimeSpan.FromSeconds(60))
            {
                try
                {
                    await HubProxy.Invoke("Ping");
                    Console.WriteLine($"Ping exitoso a {_hubName}");
                    _lastSuccessfulCommunication = DateTime.Now;
                }
                catch (Exception)
                {
                    // A failed ping is treated as a dead link and starts the reconnect loop; when
                    // _cts is null, that loop runs without cancellation.
                    await ReconnectWithRetriesAsync(_cts?.Token ?? CancellationToken.None);
                }
            }
        }

        private async Task ReconnectWithRetriesAsync(CancellationToken token)
        {
            int retryCount = 0;
            while (retryCount < _maxRetries && !token.IsCancellationRequested)
            {
                try
                {
                    Console.WriteLine($"Reintentando conexión a {_hubName} (intento {retryCount + 1}/{_maxRetries})");
                    await ConnectAsync(token);
                    SetupConnectionEvents();
                    StartConnectionMonitoring();
                    Console.WriteLine($"Reconectado exitosamente a {_hubName}");
                    // TrySetResult does nothing once the started task has completed, faulted or
                    // been canceled, so it takes effect here only if no first outcome was set.
                    _connectionStartedTcs?.TrySetResult(true);
                    break;
                }
                catch (Exception ex)
                {
                    retryCount++;
                    // Back-off doubles per failure: 2 s, 4 s, 8 s, 16 s, 32 s, capped at 120 s
                    // from the seventh failure (2^7 × 1000 = 128000). A delay also follows the
                    // last failed attempt before the loop ends.
                    int delay = Math.Min(120000, (int)Math.Pow(2, retryCount) * 1000);
                    Console.WriteLine($"Intento {retryCount} fallido para {_hubName}: {ex.Message}. Reintentando en {delay / 1000}s...");
                    // Cancellation during the wait ends the loop instead of retrying.
                    try { await Task.Delay(delay, token); } catch (TaskCanceledException) { break; }
                }
            }
            // Running out of attempts is only logged here; the started task is not faulted.
            if (retryCount >= _maxRetries)
            {
                Console.WriteLine($"No se pudo reconectar a {_hubName} después de {_maxRetries} intentos");
            }
        }

        public async Task ConnectWithRetriesAsync()
        {
            _cts = new CancellationTokenSource();
            // Dispose sets _cts to null, so the loop keeps the token it started with.
            var token = _cts.Token;
            // A fresh completion source per call backs ConnectionStarted.
            _connectionStartedTcs = new TaskCompletionSource<bool>();

            int retryCount = 0;
            while (retryCount < _maxRetries && !token.IsCancellationRequested)
            {
                try
                {
                    Console.WriteLine($"Conectando a {_hubName} (intento {retryCount + 1}/{_maxRetries})");
                    await ConnectAsync(token);
                    SetupConnectionEvents();
                    StartConnectionMonitoring();
                    Console.WriteLine($"Conectado exitosamente a {_hubName}");
                    _connectionStartedTcs.TrySetResult(true);
                    break;
                }
                catch (Exception ex)
                {
                    retryCount++;
                    int delay = Math.Min(120000, (int)Math.Pow(2, retryCount) * 1000);
                    Console.WriteLine($"Intento {retryCount} fallido para {_hubName}: {ex.Message}. Reintentando en {delay / 1000}s...");
                    try { await Task.Delay(delay, token); } catch (TaskCanceledException) { break; }
                }
            }

            // A loop ended by cancellation stays below the limit, so only running out of attempts
            // faults ConnectionStarted.
            if (retryCount >= _maxRetries)
            {
                string error = $"No se pudo conectar a {_hubName} después de {_maxRetries} intentos";
                Console.WriteLine(error);
                _connectionStartedTcs.TrySetException(new InvalidOperationException(error));
            }
        }

        /// <summary>
        /// False before the first connect, while a connection is being rebuilt and after Dispose.
        /// </summary>
        public bool IsConnected => Connection?.State == ConnectionState.Connected;

        public void Dispose()
        {
            // Repeated calls return at once.
            if (_disposed) return;
            _disposed = true;
            try
            {
                if (_cts != null)
                {
                    // Canceling first makes any retry loop waiting in Task.Delay stop before the
                    // connection is torn down.
                    try { _cts.Cancel(); } catch { }
                    try { _cts.Dispose(); } catch { }
                    _cts = null;
                }
                if (_connectionMonitorTimer != null)
                {
                    // The timer stops before the connection goes, so no new health check starts
                    // while it is disposed.
                    try { _connectionMonitorTimer.Stop(); } catch { }
                    try { _connectionMonitorTimer.Dispose(); } catch { }
                    _connectionMonitorTimer = null;
                }
                if (Connection != null)
                {
                    try { Connection.Stop(); } catch { }
                    try { Connection.Dispose(); } catch { }
                    Connection = null;
                }
                // Callers still awaiting ConnectionStarted are released with a cancellation; a
                // task that already has an outcome is left as it is.
                _connectionStartedTcs?.TrySetCanceled();
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error al cerrar conexión: {ex.Message}");
            }
        }
    }
}
