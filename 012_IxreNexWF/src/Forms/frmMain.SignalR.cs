/*
 * Sets up the form's SignalR client at startup. One main hub connection carries three hub proxies
 * (ADD, download and company), and their server pushes are routed into client-push objects. A
 * second connection serves background company calls. Start is tried up to MAX_CONNECTION_ATTEMPTS
 * times. Between failures the configuration is re-read, and if the port changed the connection,
 * proxies and handlers are rebuilt. After the last failure the service may be revived and a second
 * round of attempts run; success completes _signalRReadyTcs, and total failure is logged and can
 * end the application.
 */
using Microsoft.AspNet.SignalR.Client;
using IxreNex.Abstractions;
using IxreNex.Common;
using IxreNex.Models.Connect;
using IxreNex.WF.Communication;
using IxreNex.WF.Communication.DownloadService;
using System;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace IxreNex.WF.Forms
{
    public partial class frmMain : Form, IDownloadFormHandler
    {
        /// <summary>
        /// Returns normally both on success and on a handled failure. When showExitApplication is
        /// false, a failure is only logged, and this method leaves _signalRReadyTcs unset.
        /// </summary>
        private async Task InitializeSignalR(bool showExitApplication)
        {
            // Declared outside the try so the outer catch can report them. They stay 0 and empty
            // if reading the configuration throws.
            int port = 0;
            string baseAddress = string.Empty;

            try
            {
                // 1. ACTUALIZAR PROGRESO INICIAL
                UpdateProgress(30, "Conectando con el servidor...");
                // The first port read here is kept in port, so later re-reads can tell whether the
                // server moved to another port.
                var signalRConfig = GetSignalRConfiguration(_DEBUG);

                port = signalRConfig.Port;
                baseAddress = signalRConfig.BaseAddress;
                _hubConnection = new HubConnection(baseAddress);

                _hubConnection.TransportConnectTimeout = TimeSpan.FromSeconds(15);
                _hubConnection.DeadlockErrorTimeout = TimeSpan.FromSeconds(20);

                // ⭐⭐ CONFIGURAR EVENTO RECONNECTED (UNA SOLA VEZ, FUERA DEL BUCLE) ⭐⭐
                SubscribeHubReconnected();

                // The SignalR 2 client does not allow hub proxies to be created after the
                // connection has started. Proxies and push handlers are therefore created before
                // Start, which also means early pushes are not missed.
                var hubProxyADD = _hubConnection.CreateHubProxy("HubADDService");
                var hubProxyDownlaod = _hubConnection.CreateHubProxy("HubDownloadService");
                var hubProxyCompany = _hubConnection.CreateHubProxy("HubCompanyService");

                // The push objects are created once and reused. Every rebuilt connection
                // re-registers these same instances on its new proxies.
                _ADDClientPush = new ADDServiceClientPush();
                _DownloadClientPush = new DownloadServiceClientPush(this);

                ADDServiceBinding.RegisterADDPushHandlers(hubProxyADD, _ADDClientPush);
                DownloadServiceBinding.RegisterDownloadPushHandlers(hubProxyDownlaod, _DownloadClientPush);

                _CompanyClientPush = new CompanyServiceClientPush();
                CompanyServiceBinding.RegisterCompanyPushHandlers(hubProxyCompany, _CompanyClientPush);
                // The form's event subscriptions are made once, here, so rebuilding the connection
                // never adds duplicate handlers.
                _CompanyClientPush.OnCompanySchemaProgress += HandleSchemaProgress;

                _ADDClientPush.SaciStatusChanged += SACIStatusChanged;

                // 5. INICIAR CONEXIÓN con rety y revive
                Exception? lastConnectionException = null;
                
                for (int attempt = 0; attempt < MAX_CONNECTION_ATTEMPTS; attempt++)
                {
                    try
                    {
                        // Start runs on the thread pool and races a 30-second delay. If the delay
                        // finishes first, a TimeoutException goes to the general catch below. The
                        // start task itself is not cancelled.
                        var timeoutTask = Task.Delay(TimeSpan.FromSeconds(30));
                        var startTask = Task.Run(() => _hubConnection.Start());
                        var completedTask = await Task.WhenAny(startTask, timeoutTask);

                        if (completedTask == timeoutTask)
                            throw new TimeoutException("La conexión tardó más de 15 segundos en iniciarse");

                        // Rethrows any exception that Start raised, so a failed start counts as a
                        // failed attempt.
                        await startTask;

                        // Request proxies are built only after Start succeeds. A Ping that throws
                        // here also fails the attempt and sends it to the retry path.
                        _clientADDProxyRequest = new ADDServiceProxy(this, _hubConnection, hubProxyADD);

                        _clientCompanyProxyRequest = new CompanyServiceProxy(this, _hubConnection, hubProxyCompany);
                        _clientCompanyProxyRequest.Ping();

                        _clientDownloadProxyRequest = new DownloadServiceProxy(this, _hubConnection, hubProxyDownlaod);
                        _clientDownloadProxyRequest.Ping();

                        // Depends on the download proxy, so it must be created after that proxy.
                        _reconciliationService = new IxreNex.WF.Communication.DownloadService.DownloadReconciliationService(_clientDownloadProxyRequest, this);

                        // A failure on the background connection is logged but does not fail the
                        // attempt. The main connection is still treated as ready.
                        try
                        {
                            _hubConnectionBackground = new HubConnection(baseAddress);
                            _hubConnectionBackground.TransportConnectTimeout = TimeSpan.FromSeconds(15);
                            _hubConnectionBackground.DeadlockErrorTimeout = TimeSpan.FromSeconds(20);

                            var hubProxyCompanyBackground = _hubConnectionBackground.CreateHubProxy("HubCompanyService");
                            await _hubConnectionBackground.Start();

                            _clientCompanyProxyBackground = new CompanyServiceProxy(this, _hubConnectionBackground, hubProxyCompanyBackground);
                        }
                        catch (Exception ex)
                        {
                            ExceptionManager.ManageException(ex, "InitializeSignalR background connection");
                        }

                        // The form stays visible only in debug mode.
                        this.Visible = _DEBUG;

                        // Releases whatever awaits SignalR readiness. SetResult throws if the
                        // source is already completed, so this succeeds at most once per
                        // TaskCompletionSource.
                        _signalRReadyTcs.SetResult(true);
                        UpdateProgress(100, "Conexión establecida con el servidor.");
                        return;
                    }
                    catch (OperationCanceledException ex)
                    {
                        ExceptionManager.ManageException(ex, $"Error al conectar con el servidor: {ex.ToString()}");
                        UpdateProgress((attempt + 1) * 25, $"Conectando con el servidor (intento {attempt + 1}/{MAX_CONNECTION_ATTEMPTS})...");
                        lastConnectionException = ex;
                        await Task.Delay(TimeSpan.FromSeconds(10));
                    }
                    catch (Exception ex)
                    {
                        ExceptionManager.ManageException(ex, $"Error al conectar con el servidor: {ex.ToString()}");
                        UpdateProgress((attempt + 1) * 25, $"Conectando con el servidor (intento {attempt + 1}/{MAX_CONNECTION_ATTEMPTS})...");
                        lastConnectionException = ex;

                        // The service revive is tried only after the final loop attempt fails. A
                        // successful restart earns an extra 15-second wait.
                        if (attempt == MAX_CONNECTION_ATTEMPTS - 1)
                        {
                            UpdateProgress((attempt + 1) * 25, "Verificando estado del servicio...");
                            bool serviceRestarted = TryReviveService();

                            if (serviceRestarted)
                            {
                                UpdateProgress((attempt + 1) * 25, "Servicio reiniciado. Esperando que esté listo...");
                                await Task.Delay(TimeSpan.FromSeconds(15));
                            }
                        }

                        // The connection is rebuilt only when the new port is nonzero and differs.
                        // For example, a saved 5000 followed by a read of 5001 disposes the old
                        // connection and targets the new baseAddress. If the read gives 5000
                        // again, the same _hubConnection is restarted on the next attempt.
                        signalRConfig = GetSignalRConfiguration(_DEBUG);

                        if (signalRConfig != null && signalRConfig.Port != 0 && signalRConfig.Port != port)
                        {
                            port = signalRConfig.Port;
                            baseAddress = signalRConfig.BaseAddress;
                            _hubConnection?.Dispose();
                            _hubConnection = new HubConnection(baseAddress);
                            _hubConnection.TransportConnectTimeout = TimeSpan.FromSeconds(15);
                            _hubConnection.DeadlockErrorTimeout = TimeSpan.FromSeconds(20);

                            // The new HubConnection needs its own Reconnected subscription.
                            SubscribeHubReconnected();

                            hubProxyADD = _hubConnection.CreateHubProxy("HubADDService");
                            hubProxyDownlaod = _hubConnection.CreateHubProxy("HubDownloadService");
                            hubProxyCompany = _hubConnection.CreateHubProxy("HubCompanyService");

                            // Binds the existing push objects to the fresh proxies so server
                            // pushes keep reaching the same handlers.
                            ADDServiceBinding.RegisterADDPushHandlers(hubProxyADD, _ADDClientPush);
                            DownloadServiceBinding.RegisterDownloadPushHandlers(hubProxyDownlaod, _DownloadClientPush);
                            CompanyServiceBinding.RegisterCompanyPushHandlers(hubProxyCompany, _CompanyClientPush);
                        }

                        await Task.Delay(TimeSpan.FromSeconds(10));
                    }
                }
                //O error en el ultimo intento de reinicio de servicio
                {
                    // Reached only when every loop attempt failed, because each success path
                    // returns.
                    UpdateProgress(100, "Último intento: reiniciando servicio...");
                    // The second round runs only if the revive reports a restart. It then waits 20
                    // seconds before connecting.
                    if (TryReviveService())
                    {
                        await Task.Delay(TimeSpan.FromSeconds(20));
                        for (int i = 0; i < MAX_CONNECTION_ATTEMPTS; i++)
                        {
                            try
                            {
                                UpdateProgress(100, $"Reintentando conexión ({i + 1}/{MAX_CONNECTION_ATTEMPTS})...");

                                // Each retry disposes and rebuilds the connection at the last
                                // known baseAddress without re-reading the configuration. Unlike
                                // the first loop, Start here has no 30-second race and no
                                // background connection is created.
                                _hubConnection?.Dispose();
                                _hubConnection = new HubConnection(baseAddress);

                                _hubConnection.TransportConnectTimeout = TimeSpan.FromSeconds(15);
                                _hubConnection.DeadlockErrorTimeout = TimeSpan.FromSeconds(20);

                                SubscribeHubReconnected();

                                hubProxyADD = _hubConnection.CreateHubProxy("HubADDService");
                                hubProxyDownlaod = _hubConnection.CreateHubProxy("HubDownloadService");
                                hubProxyCompany = _hubConnection.CreateHubProxy("HubCompanyService");

                                ADDServiceBinding.RegisterADDPushHandlers(hubProxyADD, _ADDClientPush);
                                DownloadServiceBinding.RegisterDownloadPushHandlers(hubProxyDownlaod, _DownloadClientPush);
                                CompanyServiceBinding.RegisterCompanyPushHandlers(hubProxyCompany, _CompanyClientPush);

                                await Task.Run(() => _hubConnection.Start());

                                _clientADDProxyRequest = new ADDServiceProxy(this, _hubConnection, hubProxyADD);

                                _clientCompanyProxyRequest = new CompanyServiceProxy(this, _hubConnection, hubProxyCompany);
                                _clientCompanyProxyRequest.Ping();

                                _clientDownloadProxyRequest = new DownloadServiceProxy(this, _hubConnection, hubProxyDownlaod);
                                _clientDownloadProxyRequest.Ping();

                                _reconciliationService = new IxreNex.WF.Communication.DownloadService.DownloadReconciliationService(_clientDownloadProxyRequest, this);

                                this.Visible = _DEBUG;
                                _signalRReadyTcs.SetResult(true);
                                UpdateProgress(100, "Conexión establecida con el servidor.");
                                return;
                            }
                            catch (Exception ex)
                            {
                                // Failures in this round are not logged one by one. Only the
                                // latest one is kept, as the inner exception of the final error.
                                lastConnectionException = ex;
                                await Task.Delay(TimeSpan.FromSeconds(10));
                            }
                        }
                    }
                }


                // Reached when the revive reports no restart or the second round is used up.
                UpdateProgress(100, "No fue posible conectarse al servidor. contacte al administrador.");
                // Thrown straight into the outer catch, carrying the last connection error as its
                // inner exception.
                throw new Exception($"No se pudo conectar  después de {MAX_CONNECTION_ATTEMPTS} intentos.",
                                               lastConnectionException);
            }
            catch (Exception ex)
            {
                // Only the first inner exception's message is included; deeper nesting is dropped.
                var errorDetails = $"Error al conectar con el servidor en {baseAddress}. " +
                                  $"Tipo de error: {ex.GetType().FullName}. " +
                                  $"Mensaje: {ex.Message}. " +
                                  $"{(ex.InnerException != null ? $"Inner: {ex.InnerException.Message}" : "")}";

                ExceptionManager.ManageException(ex,
                    $" Verifique que el puerto {port} no esté en uso por otra aplicación " + errorDetails);

                // When false, the failure stays silent for the user and the caller continues with
                // no usable proxies from this call.
                if (showExitApplication)
                {
                    System.Windows.Forms.MessageBox.Show($"Error al conectar con el servidor: {ex.Message}",
                                   "Error de Conexión",
                                   System.Windows.Forms.MessageBoxButtons.OK,
                                   System.Windows.Forms.MessageBoxIcon.Error);
                    // Requests the message loop to end. Code after this call in the current
                    // callers still runs until the loop unwinds.
                    System.Windows.Forms.Application.Exit();
                }
            }
        }
    }
}
