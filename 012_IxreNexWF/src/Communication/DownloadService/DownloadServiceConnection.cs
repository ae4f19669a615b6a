/*
 * Keeps a SignalR client connection to a named hub alive for a handler that receives download push
 * calls. ConnectWithRetriesAsync builds the connection through ConnectAsync, which reads the local
 * port from signal.dat or app settings, registers the handler's push methods and starts the
 * connection. It then wires connection events and a 30-second monitor timer. Each tick checks the
 * connection state and last-contact time, pings the hub when it has been quiet, and runs the
 * guarded reconnect loop when the link looks dead. ConnectionStarted exposes the outcome of the
 * latest connect or reconnect, and Dispose cancels the token, timer, connection and pending start.
 */
using Microsoft.AspNet.SignalR.Client;
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using IxreNex.Abstractions.Connect;
using IxreNex.Common;

namespace IxreNex.WF.Communication.DownloadService
{
    public partial class DownloadServiceConnection<TClientInterface> : IDisposable
        where TClientInterface : class, IDownloadServicePush
    {
        private readonly string _hubName;
        private readonly TClientInterface _handler;
        private readonly int _maxRetries;
        private readonly int _retryDelayMilliseconds;
        private CancellationTokenSource _cts;
        private System.Timers.Timer _connectionMonitorTimer;
        /// <summary>
        /// Set only when a connect, reconnect or ping succeeds; the monitor compares it with the
        /// clock to decide when to ping.
        /// </summary>
        private DateTime _lastSuccessfulCommunication = DateTime.MinValue;
        
        public event Action OnReconnectionCompleted;
        public HubConnection Connection { get; private set; }
        public IHubProxy HubProxy { get; private set; }
        /// <summary>
        /// Before any connect has run, the source is null and this returns an already finished
        /// task. Each reconnect swaps in a new source, so a caller holding an earlier task keeps
        /// waiting on that earlier attempt.
        /// </summary>
        public Task ConnectionStarted => _connectionStartedTcs?.Task ?? Task.CompletedTask;
        private TaskCompletionSource<bool> _connectionStartedTcs;
        private bool _disposed;
        /// <summary>
        /// A 0/1 flag that is changed only through Interlocked, so two threads cannot both enter
        /// the reconnect loop.
        /// </summary>
        private int _reconnecting;

        /// <summary>
        /// Only stores settings; nothing connects until ConnectWithRetriesAsync is called.
        /// </summary>
        public DownloadServiceConnection(string hubName, TClientInterface handler, int maxRetries = 5, int retryDelayMilliseconds = 2000)
        {
            _hubName = hubName;
            _handler = handler;
            _maxRetries = maxRetries;
            _retryDelayMilliseconds = retryDelayMilliseconds;
        }
        
        public async Task ConnectWithRetriesAsync()
        {
            // A fresh source per call, so Dispose cancels the loop, its delays and any reconnect
            // that borrows this token.
            _cts = new CancellationTokenSource();
            // Dispose sets _cts to null, so the loop keeps the token it started with.
            var token = _cts.Token;
            _connectionStartedTcs = new TaskCompletionSource<bool>();
            int retryCount = 0;
            
            // The loop ends on the first success, on cancellation, or when retryCount reaches
            // _maxRetries.
            while (!token.IsCancellationRequested && retryCount < _maxRetries)
            {
                try
                {
                    Console.WriteLine($"Conectando a {_hubName} (intento {retryCount + 1}/{_maxRetries})");
                    // The event wiring and the timer come after the await, so they are set up only
                    // on a connection that actually started.
                    await ConnectAsync(token);
                    
                    // Configurar manejo de eventos de la conexión
                    SetupConnectionEvents();
                    
                    // Iniciar monitoreo de la conexión
                    StartConnectionMonitoring();
                    
                    Console.WriteLine($"Conectado exitosamente a {_hubName}");
                    _connectionStartedTcs.TrySetResult(true);
                    break;
                }
                catch (Exception ex)
                {
                    // Backoff doubles from 2 seconds and caps at 10: retry 1 waits 2000 ms, 2
                    // waits 4000, 3 waits 8000, and 4 computes 16000 but waits 10000. The failure
                    // that reaches the limit still waits once before the loop condition exits.
                    retryCount++;
                    
                    // Backoff exponencial con límite
                    int retryDelayMilliseconds = Math.Min(10000, (int)(Math.Pow(2, retryCount) * 1000));
                    Console.WriteLine($"Intento {retryCount} fallido: {ex.Message}. Reintentando en {retryDelayMilliseconds /1000}s...");
                    
                    if (!token.IsCancellationRequested)
                    {
                        try
                        {
                            await Task.Delay(retryDelayMilliseconds, token);
                        }
                        catch (TaskCanceledException)
                        {
                            break; // Si fue cancelada la tarea, salimos del ciclo
                        }
                    }
                }
            }
            
            // A cancelled loop leaves retryCount under the limit, so the start task is not faulted
            // here; Dispose cancels it instead.
            if (retryCount >= _maxRetries)
            {
                string msg = $"No se pudo conectar a {_hubName} después de {_maxRetries} intentos";
                Console.WriteLine(msg);
                _connectionStartedTcs.TrySetException(new InvalidOperationException(msg));
            }
        }

        private string GetSignalRBaseAddress()
        {
            // 1. Leer la configuración (puerto disponible)
            string dbLocation = System.Configuration.ConfigurationManager.AppSettings["DbLocation"] 
                                ?? AppDomain.CurrentDomain.BaseDirectory;
            // The file sits in the DbLocation folder from app settings, or in the application base
            // directory when that setting is absent.
            string signalDataPath = Path.Combine(dbLocation, "signal.dat");
            
            // Puerto por defecto si no hay archivo
            int defaultPort = Conversions.ToInt(System.Configuration.ConfigurationManager.AppSettings["SignalRPort"], 1023);
            
            try
            {
                // 2. Verificar si existe el archivo de configuración
                if (File.Exists(signalDataPath))
                {
                    string json = File.ReadAllText(signalDataPath);
                    dynamic config = Newtonsoft.Json.Linq.JObject.Parse(json);
                    
                    // Si tiene un puerto configurado, usarlo
                    if (config != null && config.Port != null)
                    {
                        int port = (int)config.Port;
                        if (port > 0)
                        {
                            return $"http://localhost:{port}/";
                        }
                    }
                }
                
                // Si no hay archivo o el puerto no es válido, usar el puerto por defecto
                return $"http://localhost:{defaultPort}/";
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error leyendo configuración de SignalR: {ex.Message}. Usando puerto por defecto: {defaultPort}");
                return $"http://localhost:{defaultPort}/";
            }
        }

        /// <summary>
        /// Each attempt builds a brand-new HubConnection. A failure is logged and rethrown so the
        /// calling retry loop counts it.
        /// </summary>
        private async Task ConnectAsync(CancellationToken token)
        {
            try
            {
                // Limpieza anterior
                if (Connection != null)
                {
                    // The old connection is disposed before it is replaced, so a retry never
                    // leaves two live connections.
                    Connection.Dispose();
                }
                
                string signalRAddress = GetSignalRBaseAddress();
                Console.WriteLine($"Conectando a SignalR en: {signalRAddress}");
                
                Connection = new HubConnection(signalRAddress);
                // All client trace output goes to the console.
                Connection.TraceLevel = TraceLevels.All;
                Connection.TraceWriter = Console.Out;
                
                // The proxy and its handlers must exist before Start, because the SignalR client
                // binds hub proxies when the connection starts.
                HubProxy = Connection.CreateHubProxy(_hubName);
                
                // Registrar manejadores de eventos push...
                if (_handler is IDownloadServicePush)
                {
                    // The generic constraint already requires the interface, so the check only
                    // skips a null handler.
                    DownloadServiceBinding.RegisterDownloadPushHandlers(HubProxy, _handler as IDownloadServicePush);
                }
                
                await Connection.Start();
                // Marks the start as the last contact, which delays the first ping for about 60
                // seconds.
                _lastSuccessfulCommunication = DateTime.Now;
                Console.WriteLine($"Conexión establecida exitosamente con {_hubName}");
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error conectando a SignalR: {ex.Message}");
                throw;
            }
        }
        
        /// <summary>
        /// Runs on each new HubConnection, because handlers attached to a disposed connection are
        /// lost.
        /// </summary>
        private void SetupConnectionEvents()
        {
            if (Connection == null) return;
            
            Connection.Closed += OnConnectionClosed;
            
            // The library's own automatic reconnect refreshes the contact time and raises the same
            // completion event as a manual reconnect.
            Connection.Reconnected += () =>
            {
                Console.WriteLine($"Reconectado a {_hubName}");
                _lastSuccessfulCommunication = DateTime.Now;
                OnReconnectionCompleted?.Invoke();
            };
            
            Connection.Error += (ex) =>
            {
                Console.WriteLine($"Error en la conexión {_hubName}: {ex.Message}");
            };
        }
        
        /// <summary>
        /// Replaces any existing timer, so each successful connect leaves exactly one monitor
        /// running.
        /// </summary>
        private void StartConnectionMonitoring()
        {
            // Detener el timer existente si hay uno
            if (_connectionMonitorTimer != null)
            {
                try
                {
                    _connectionMonitorTimer.Stop();
                    _connectionMonitorTimer.Dispose();
                }
                catch { }
                _connectionMonitorTimer = null;
            }
            
            // Crear un nuevo timer
            _connectionMonitorTimer = new System.Timers.Timer(TimeSpan.FromSeconds(30).TotalMilliseconds);
            _connectionMonitorTimer.AutoReset = true;
            // Elapsed fires on a thread-pool thread. The work is pushed into its own task with a
            // catch, so a failing check is logged rather than lost in an async void handler.
            _connectionMonitorTimer.Elapsed += async (sender, e) => 
            {
                // Ejecutar en un hilo separado para no bloquear el timer
                _ = Task.Run(async () => 
                {
                    try
                    {
                        await CheckConnectionHealth();
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine($"Error en timer de monitoreo para {_hubName}: {ex.Message}");
                    }
                });
            };
            _connectionMonitorTimer.Start();
        }

        /// <summary>
        /// Any exception is logged and swallowed, so a bad tick never stops the timer.
        /// </summary>
        private async Task CheckConnectionHealth()
        {
            try
            {
                // Si no estamos conectados, intentar reconectar
                if (Connection == null || Connection.State != ConnectionState.Connected)
                {
                    // Uses the token of _cts once a connect has run, so Dispose stops this
                    // reconnect.
                    await ReconnectWithRetriesAsync(_cts?.Token ?? CancellationToken.None);
                    return;
                }
                
                // Intentar ping o alguna operación simple si estamos conectados
                if (DateTime.Now - _lastSuccessfulCommunication > TimeSpan.FromSeconds(60))
                {
                    // Intentar operación ligera solo si ha pasado mucho tiempo
                    try
                    {
                        // Calls a hub method named Ping with no arguments and treats any exception
                        // as a dead link.
                        await HubProxy.Invoke("Ping");
                        Console.WriteLine($"Ping exitoso a {_hubName}");
                        _lastSuccessfulCommunication = DateTime.Now;
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine($"Ping falló para {_hubName}: {ex.Message}");
                        // La conexión puede estar muerta aunque no lo haya detectado SignalR
                        await ReconnectWithRetriesAsync(_cts?.Token ?? CancellationToken.None);
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error en monitoreo de {_hubName}: {ex.Message}");
            }
        }
        
        private async Task ReconnectWithRetriesAsync(CancellationToken token)
        {
            // One reconnect loop at a time: a monitor tick or a close that comes while one runs
            // returns here, so only that loop replaces Connection, HubProxy and the timer.
            if (Interlocked.CompareExchange(ref _reconnecting, 1, 0) != 0) return;
            // The loop mirrors ConnectWithRetriesAsync: same backoff, same exit conditions, and
            // the same Connection, HubProxy and timer replacement.
            int retryCount = 0;
            _connectionStartedTcs = new TaskCompletionSource<bool>();

            while (!token.IsCancellationRequested && retryCount < _maxRetries)
            {
                try
                {
                    await ConnectAsync(token);
                                        
                    SetupConnectionEvents();
                    // This replaces the timer whose tick may have started this reconnect, so the
                    // following checks run on the new timer.
                    StartConnectionMonitoring();
                                        
                    Console.WriteLine($"Reconectado exitosamente a {_hubName}");
                    _connectionStartedTcs.TrySetResult(true);
                                        
                    // Notificar que se completó la reconexión
                    OnReconnectionCompleted?.Invoke();
                    break;
                }
                catch (Exception ex)
                {
                    retryCount++;
                    int retryDelayMilliseconds = Math.Min(10000, (int)(Math.Pow(2, retryCount) * 1000));
                    Console.WriteLine($"Intento {retryCount} fallido: {ex.Message}. Reintentando en {retryDelayMilliseconds / 1000}s...");
                                        
                    if (!token.IsCancellationRequested)
                    {
                        try
                        {
                            await Task.Delay(retryDelayMilliseconds, token);
                        }
                        catch (TaskCanceledException)
                        {
                            break;
                        }
                    }                   
                }
               
            }
            
            // When all reconnect attempts fail, ConnectionStarted faults as after the first
            // connect, and the next monitor tick can try again if a timer is still running.
            if (retryCount >= _maxRetries)
            {
                string msg = $"No se pudo reconectar a {_hubName} después de {_maxRetries} intentos";
                Console.WriteLine(msg);
                _connectionStartedTcs.TrySetException(new InvalidOperationException(msg));
            }
            // The flag is cleared only after the loop ends, which lets the next tick or close
            // start a new reconnect.
            Interlocked.Exchange(ref _reconnecting, 0);
        }

        /// <summary>
        /// Any exception from the reconnect is logged here. If Dispose has already set _cts to
        /// null, reading its token throws and is logged instead of starting a reconnect.
        /// </summary>
        private async Task ReconnectAfterCloseAsync()
        {
            try
            {
                await ReconnectWithRetriesAsync(_cts.Token);
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error en reconexión {_hubName}: {ex.Message}");
            }
        }
        
        // Propiedad para verificar estado de conexión - siempre verifica directamente
        public bool IsConnected => 
            Connection != null && 
            Connection.State == ConnectionState.Connected;
        
        // Implementar IDisposable
        public void Dispose()
        {
            // Repeated calls do nothing.
            if (_disposed) return;
            _disposed = true;
            
            try
            {
                // Cancelar tareas pendientes
                if (_cts != null)
                {
                    // Cancelling first ends the retry loops and their delays before the timer and
                    // the connection they use are torn down.
                    try { _cts.Cancel(); } catch { }
                    try { _cts.Dispose(); } catch { }
                    _cts = null;
                }

                // Detener y limpiar timer
                if (_connectionMonitorTimer != null)
                {
                    // The timer is stopped before the connection, so no new health check can start
                    // a reconnect during shutdown.
                    try { _connectionMonitorTimer.Stop(); } catch { }
                    try { _connectionMonitorTimer.Dispose(); } catch { }
                    _connectionMonitorTimer = null;
                }

                // Desconectar SignalR
                if (Connection != null)
                {
                    // Each step has its own try, so a failure in one still lets the later cleanup
                    // run.
                    try { Connection.Stop(); } catch { }
                    try { Connection.Dispose(); } catch { }
                    Connection = null;
                }
                
                // Completar tareas pendientes
                _connectionStartedTcs?.TrySetCanceled();
            }
            catch (Exception ex)
            {
                // Shutdown errors go to the debug output only, not the console.
                Debug.WriteLine($"Error al cerrar conexión: {ex.Message}");
            }
        }
    }
}
