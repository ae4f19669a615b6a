/*
 * Keeps one SignalR hub connection to a local service open, forwards server pushes to a handler
 * and rebuilds the connection when it drops. ConnectWithRetriesAsync is the entry point: it builds
 * a connection through ConnectAsync, which reads the port from a signal.dat file or app settings,
 * then wires close events and a 30-second health timer. A Closed event or a failed ping both lead
 * into ReconnectWithRetriesAsync, which repeats the same connect, wire and monitor steps with
 * exponential back-off. The cancellation source, the timer, Connection and the started-task source
 * are shared by these paths, and Dispose tears them down in that order.
 */
using System;
using System.Configuration;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNet.SignalR.Client;
using Newtonsoft.Json.Linq;
using IxreNex.Abstractions.Connect;
using IxreNex.Common;

namespace IxreNex.WF.Communication
{
    /// <summary>
    /// The constraint makes every handler an ICompanyServicePush, so whatever handler is given can
    /// be bound to hub push messages.
    /// </summary>
    public class CompanyServiceConnection<TClientInterface> : IDisposable
        where TClientInterface : class, ICompanyServicePush
    {
        private readonly string _hubName;
        private readonly TClientInterface _handler;
        /// <summary>
        /// Attempts per connect or reconnect loop; with zero or less neither loop tries at all, and
        /// ConnectWithRetriesAsync then faults ConnectionStarted at once.
        /// </summary>
        private readonly int _maxRetries;
        private readonly int _retryDelayMilliseconds;
        private CancellationTokenSource _cts;
        private System.Timers.Timer _connectionMonitorTimer;
        /// <summary>
        /// Set only on a successful connect or ping; CheckConnectionHealth compares against it to
        /// decide whether to ping.
        /// </summary>
        private DateTime _lastSuccessfulCommunication;

        public HubConnection Connection { get; private set; }
        public IHubProxy HubProxy { get; private set; }
        /// <summary>
        /// Before the first ConnectWithRetriesAsync call there is no source, so awaiting this
        /// returns at once; afterwards it completes on success, faults when retries run out and is
        /// cancelled by Dispose.
        /// </summary>
        public Task ConnectionStarted => _connectionStartedTcs?.Task ?? Task.CompletedTask;

        private TaskCompletionSource<bool> _connectionStartedTcs;
        private bool _disposed;

        /// <summary>
        /// Only stores settings; no connection is made until ConnectWithRetriesAsync is called.
        /// </summary>
        public CompanyServiceConnection(string hubName, TClientInterface handler, int maxRetries = 5,
            int retryDelayMilliseconds = 2000)
        {
            _hubName = hubName;
            _handler = handler;
            _maxRetries = maxRetries;
            _retryDelayMilliseconds = retryDelayMilliseconds;
            _lastSuccessfulCommunication = DateTime.MinValue;
        }

        // MÉTODO PARA OBTENER LA CONFIGURACIÓN DE SIGNALR
        private string GetSignalRBaseAddress()
        {
            // The folder holding signal.dat is the DbLocation setting when present, else the
            // application's base folder.
            string dbLocation = ConfigurationManager.AppSettings["DbLocation"] ??
                                AppDomain.CurrentDomain.BaseDirectory;

            // Buscar el archivo signal.dat en la misma ubicación que la base de datos
            string signalDataFile = System.IO.Path.Combine(dbLocation, "signal.dat");

            // También podemos incluir una configuración por defecto en caso de no encontrarlo
            int defaultPort = Conversions.ToInt(ConfigurationManager.AppSettings["SignalRPort"], 8080);

            // Any read or parse failure, such as bad JSON or a Port value that cannot be cast to
            // int, is logged and falls through to the default port.
            try
            {
                if (File.Exists(signalDataFile))
                {
                    string jsonContent = File.ReadAllText(signalDataFile);
                    dynamic config = JObject.Parse(jsonContent);

                    if (config != null && config.Port != null)
                    {
                        int port = (int)config.Port;
                        // Only ports 1025 to 65535 are accepted; a file with Port 80 or 70000
                        // falls through to the default, which is used without this range check.
                        if (port > 1024 && port < 65536)
                        {
                            return $"http://localhost:{port}/";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(
                    $"Error leyendo configuración de SignalR: {ex.Message}. Usando puerto por defecto: {defaultPort}");
            }

            // Si no se pudo obtener el valor desde el archivo, usar el valor de configuración o el valor por defecto
            return $"http://localhost:{defaultPort}/";
        }

        /// <summary>
        /// Builds a fresh HubConnection on every call and rethrows on failure so the retry loops
        /// can count the attempt.
        /// </summary>
        private async Task ConnectAsync(CancellationToken token)
        {
            try
            {
                if (Connection != null)
                {
                    var previousConnection = Connection;
                    // Connection is cleared before the old one is disposed so that, if disposing
                    // raises Closed, the handler from SetupConnectionEvents sees a different
                    // Connection and starts no reconnect.
                    Connection = null;
                    previousConnection.Dispose();
                }

                // Usar la configuración obtenida en lugar del puerto fijo
                string baseAddress = GetSignalRBaseAddress();
                Console.WriteLine($"Conectando a SignalR en: {baseAddress}");
                Connection = new HubConnection(baseAddress);

                // Habilitar trazas detalladas
                Connection.TraceLevel = TraceLevels.All;
                Connection.TraceWriter = Console.Out;

                // Asegurar que usamos el nombre correcto del Hub
                HubProxy = Connection.CreateHubProxy(_hubName);
                // Skipped only when the handler is null; the proxy and handlers are set up before
                // Start because the SignalR client takes hub subscriptions from proxies created
                // before the connection starts.
                var push = _handler as ICompanyServicePush;
                if (push != null)
                    CompanyServiceBinding.RegisterCompanyPushHandlers(HubProxy, push);

                await Connection.Start();
                _lastSuccessfulCommunication = DateTime.Now;
                Console.WriteLine($"Conexión establecida exitosamente con {_hubName}");
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error conectando a SignalR: {ex.Message}");
                throw;
            }
        }

        private void SetupConnectionEvents()
        {
            // The handlers capture the connection they are attached to; they go on the current
            // Connection, so this must follow a successful ConnectAsync.
            var connection = Connection;
            Connection.Closed += () =>
            {
                if (connection != Connection)
                    return;
                // The task is discarded; ReconnectAfterCloseAsync catches and logs its own errors.
                _ = ReconnectAfterCloseAsync();
            };

            Connection.Reconnected += () =>
            {
                Console.WriteLine("Reconectado a SignalR.");
                return;
            };

            Connection.Error += ex => { Console.WriteLine("Error en la conexión: " + ex.Message); };
        }

        /// <summary>
        /// Turns a Closed event into a retry loop under the token of _cts, so Dispose cancelling it
        /// stops the loop.
        /// </summary>
        private async Task ReconnectAfterCloseAsync()
        {
            try
            {
                await ReconnectWithRetriesAsync(_cts.Token);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error en reconexión: " + ex.Message);
            }
        }

        // Iniciar monitoreo de conexión
        private void StartConnectionMonitoring()
        {
            // Cancelar cualquier timer anterior
            if (_connectionMonitorTimer != null)
            {
                // Every successful reconnect calls this again, so the previous timer is stopped
                // and disposed first; otherwise each reconnect would add another 30-second timer.
                try
                {
                    _connectionMonitorTimer.Stop();
                }
                catch
                {
                }

                try
                {
                    _connectionMonitorTimer.Dispose();
                }
                catch
                {
                }

                _connectionMonitorTimer = null;
            }

            // Crear un nuevo timer con verificaciones de seguridad
            _connectionMonitorTimer = new System.Timers.Timer(TimeSpan.FromSeconds(30).TotalMilliseconds);
            _connectionMonitorTimer.AutoReset = true;
            // AutoReset makes this fire every 30 seconds until the timer is stopped; the check
            // runs on the thread pool and its task is not awaited.
            _connectionMonitorTimer.Elapsed += (sender, e) => {
                // Ejecutar en un task para no bloquear el hilo del timer
                Task.Run(async () => await CheckConnectionHealth());
            };
            _connectionMonitorTimer.Start();
        }

        private async Task CheckConnectionHealth()
        {
            // Checks are skipped while disconnected or reconnecting, leaving recovery to the
            // Closed event and the retry loops.
            if (Connection?.State != ConnectionState.Connected)
                return;

            // A ping goes out only after more than 60 seconds without success, so with the
            // 30-second timer a connection made at 0s is skipped at the 30s tick and first pinged
            // at the first tick past 60s.
            if (DateTime.Now - _lastSuccessfulCommunication > TimeSpan.FromSeconds(60))
            {
                try
                {
                    await HubProxy.Invoke("Ping");
                    Console.WriteLine($"Ping exitoso a {_hubName}");
                    _lastSuccessfulCommunication = DateTime.Now;
                }
                catch (Exception ex)
                {
                    Console.WriteLine($"Ping falló para {_hubName}: {ex.Message}");
                    // Uses the token of _cts, so Dispose cancelling _cts stops this reconnection
                    // loop; otherwise it ends only on success or after _maxRetries attempts.
                    var cts = _cts;
                    if (cts != null)
                        await ReconnectWithRetriesAsync(cts.Token);
                }
            }
        }


        /// <summary>
        /// Mirrors ConnectWithRetriesAsync but reuses the existing started-task source, so
        /// TrySetResult does nothing if the first connect already completed it, and giving up only
        /// logs instead of faulting ConnectionStarted.
        /// </summary>
        private async Task ReconnectWithRetriesAsync(CancellationToken token)
        {
            int retryCount = 0;
            while (!token.IsCancellationRequested && retryCount < _maxRetries)
            {
                try
                {
                    Console.WriteLine($"Reintentando conexión a {_hubName} (intento {retryCount + 1}/{_maxRetries})");
                    await ConnectAsync(token);
                    SetupConnectionEvents();
                    StartConnectionMonitoring();
                    Console.WriteLine($"Reconectado exitosamente a {_hubName}");
                    _connectionStartedTcs.TrySetResult(true);
                    break;
                }
                catch (Exception ex)
                {
                    retryCount++;
                    // Back-off doubles with the attempt count and is capped at 30 s: failures 1 to
                    // 5 wait 2, 4, 8, 16 and 30 seconds, and the wait also follows the last failed
                    // attempt before the loop ends.
                    int delay = Math.Min(30000, (int)Math.Pow(2, retryCount) * 1000);
                    Console.WriteLine($"Intento {retryCount} fallido: {ex.Message}. Reintentando en {delay / 1000}s...");
                    try
                    {
                        // Cancelling the token ends the wait with TaskCanceledException, which
                        // leaves the loop without another attempt.
                        await Task.Delay(delay, token);
                    }
                    catch (TaskCanceledException)
                    {
                        break;
                    }
                }
            }

            // True when every attempt failed; a loop cancelled earlier exits with fewer failures
            // and logs nothing.
            if (retryCount >= _maxRetries)
            {
                Console.WriteLine($"No se pudo reconectar a {_hubName} después de {_maxRetries} intentos");
            }
        }

        public async Task ConnectWithRetriesAsync()
        {
            // Each call makes a new token source and started-task source, so ConnectionStarted
            // follows the latest call.
            _cts = new CancellationTokenSource();
            // Dispose sets _cts to null, so the loop keeps the token it started with.
            var token = _cts.Token;

            // Crear una nueva instancia del TaskCompletionSource aquí
            _connectionStartedTcs = new TaskCompletionSource<bool>();

            int retryCount = 0;
            while (!token.IsCancellationRequested && retryCount < _maxRetries)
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
                    int delay = Math.Min(30000, (int)Math.Pow(2, retryCount) * 1000);
                    Console.WriteLine($"Intento {retryCount} fallido para {_hubName}: {ex.Message}. Reintentando en {delay / 1000}s...");
                    try
                    {
                        await Task.Delay(delay, token);
                    }
                    catch (TaskCanceledException)
                    {
                        break;
                    }
                }
            }

            // If cancelled before running out of attempts, the source is left pending here, and
            // Dispose then cancels it.
            if (retryCount >= _maxRetries)
            {
                string message = $"No se pudo conectar a {_hubName} después de {_maxRetries} intentos";
                Console.WriteLine(message);
                _connectionStartedTcs.TrySetException(new InvalidOperationException(message));
            }
        }


        /// <summary>
        /// False when no connection exists yet or after Dispose, as well as while connecting or
        /// reconnecting.
        /// </summary>
        public bool IsConnected => Connection?.State == ConnectionState.Connected;

        public void Dispose()
        {
            // Calls after the first do nothing.
            if (_disposed)
                return;

            _disposed = true;
            // Each step has its own catch so one failing step does not skip the rest; cancelling
            // _cts first ends pending back-off waits, then the timer is stopped so no further
            // health checks run, then the connection is stopped and disposed.
            try
            {
                if (_cts != null)
                {
                    try
                    {
                        _cts.Cancel();
                    }
                    catch
                    {
                    }

                    try
                    {
                        _cts.Dispose();
                    }
                    catch
                    {
                    }

                    _cts = null;
                }

                if (_connectionMonitorTimer != null)
                {
                    try
                    {
                        _connectionMonitorTimer.Stop();
                    }
                    catch
                    {
                    }

                    try
                    {
                        _connectionMonitorTimer.Dispose();
                    }
                    catch
                    {
                    }

                    _connectionMonitorTimer = null;
                }

                // Desconectar primero, antes de eliminar recursos
                if (Connection != null)
                {
                    try
                    {
                        Connection.Stop();
                    }
                    catch
                    {
                    }

                    try
                    {
                        Connection.Dispose();
                    }
                    catch
                    {
                    }

                    Connection = null;
                }

                // Cancels ConnectionStarted so waiters do not hang; it has no effect if the task
                // already succeeded or faulted.
                _connectionStartedTcs?.TrySetCanceled();
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error al cerrar conexión: " + ex.Message);
            }
        }
    }
}
