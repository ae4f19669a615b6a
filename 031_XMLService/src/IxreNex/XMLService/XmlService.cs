using System;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.ServiceProcess;
using System.Threading;
using IxreNex.XMLService.Infrastructure;

namespace IxreNex.XMLService
{
    /// <summary>
    /// El servicio de Windows: arranca y detiene el host del servicio.
    /// </summary>
    public class XmlService : ServiceBase
    {
        private XmlServiceHost _host;

        public XmlService()
        {
            ServiceName = "IxreNex.XMLService";
            CanStop = true;
            // Without this flag the service manager never calls OnPowerEvent.
            CanHandlePowerEvent = true;
        }

        protected override void OnStart(string[] args)
        {
            _host = XmlServiceHost.FromSettings();
            // OnStart blocks until the host has started.
            _host.StartAsync().GetAwaiter().GetResult();
        }

        protected override void OnStop()
        {
            // _host is null before OnStart assigned it or after an earlier stop, so a second stop
            // does nothing.
            _host?.StopAsync().GetAwaiter().GetResult();
            _host = null;
        }

        protected override bool OnPowerEvent(PowerBroadcastStatus powerStatus)
        {
            var log = SuspendResumeLogger.GetInstance(XmlServiceHost.ResolveDbLocation());
            // On suspend the first value is 1 while a host exists and 0 otherwise. Statuses other
            // than suspend and the two resumes are not logged.
            if (powerStatus == PowerBroadcastStatus.Suspend)
                log.LogSuspendStart(_host == null ? 0 : 1, "running");
            else if (powerStatus == PowerBroadcastStatus.ResumeSuspend || powerStatus == PowerBroadcastStatus.ResumeAutomatic)
                log.LogResumeStart(powerStatus.ToString());
            return true;
        }
    }

    /// <summary>
    /// La entrada del servicio. Con "--service" corre bajo el administrador de servicios; si no,
    /// como proceso de consola hasta Ctrl+C (SIGINT) o SIGTERM.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            using var logger = new StartupLogger();
            var dbLocation = XmlServiceHost.ResolveDbLocation();
            CrashDiagLogger.Initialize(dbLocation);

            var validator = new StartupValidator(logger);
            // Validation runs before the "--service" check, so a bad configuration ends both modes
            // with exit code 1 before ServiceBase.Run is reached.
            if (!validator.ValidateAll(dbLocation))
            {
                foreach (var error in validator.Errors)
                    Console.Error.WriteLine(error);
                logger.StartupResult(false, string.Join("; ", validator.Errors));
                return 1;
            }

            if (Array.IndexOf(args, "--service") >= 0)
            {
                // Without a console the output goes to the start-up log.
                Console.SetOut(new ConsoleRedirector(line => logger.Info(line.TrimEnd())));
                // Blocks until the service manager stops the service. The exit code is then 0
                // whatever happened in OnStart.
                ServiceBase.Run(new XmlService());
                return 0;
            }

            var host = XmlServiceHost.FromSettings();
            try
            {
                host.StartAsync().GetAwaiter().GetResult();
            }
            catch (Exception ex)
            {
                logger.Error("No se pudo iniciar el servicio", ex);
                logger.StartupResult(false, ex.Message);
                Console.Error.WriteLine(ex);
                host.Dispose();
                return 1;
            }
            logger.StartupResult(true, host.Url);

            using var stop = new ManualResetEventSlim();
            // Cancelling the event keeps the process alive, so StopAsync below still runs after
            // Ctrl+C.
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            WatchUnixSignals(stop);
            stop.Wait();

            host.StopAsync().GetAwaiter().GetResult();
            return 0;
        }

        /// <summary>
        /// Under Mono, SIGINT and SIGTERM (a terminal without Ctrl+C handling, kill) also stop the
        /// service, through Mono.Posix's UnixSignal when the runtime has it.
        /// </summary>
        private static void WatchUnixSignals(ManualResetEventSlim stop)
        {
            // A backslash separator means Windows, where no Unix signals are watched.
            if (Path.DirectorySeparatorChar == '\\')
                return;
            Assembly posix;
            try
            {
                // FileNotFoundException and FileLoadException both derive from IOException, so a
                // runtime without Mono.Posix simply skips signal watching. Other load failures
                // propagate.
                posix = Assembly.Load("Mono.Posix, Version=4.0.0.0, Culture=neutral, PublicKeyToken=0738eb9f132ed756");
            }
            catch (IOException)
            {
                return;
            }
            var signalType = posix.GetType("Mono.Unix.UnixSignal");
            var signum = posix.GetType("Mono.Unix.Native.Signum");
            var signals = Array.CreateInstance(signalType, 2);
            signals.SetValue(Activator.CreateInstance(signalType, Enum.Parse(signum, "SIGINT")), 0);
            signals.SetValue(Activator.CreateInstance(signalType, Enum.Parse(signum, "SIGTERM")), 1);
            var waitAny = signalType.GetMethod("WaitAny", new[] { signals.GetType() });
            // WaitAny blocks until SIGINT or SIGTERM arrives. The thread is a background one, so
            // it does not keep the process alive after Main returns.
            new Thread(() => { waitAny.Invoke(null, new object[] { signals }); stop.Set(); }) { IsBackground = true }.Start();
        }
    }
}
