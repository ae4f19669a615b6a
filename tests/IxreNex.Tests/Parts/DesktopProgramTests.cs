using System;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using IxreNex.WF.Forms;
using IxreNex.WF.Services;
using Newtonsoft.Json;
using Xunit;

namespace IxreNex.Tests
{
    /// <summary>
    /// The desktop program's window (IxreNex.WF.Forms.frmMain) under Xvfb with the WebView2
    /// stand-in, with no service listening: the start, and the page messages that need no service.
    /// </summary>
    public class DesktopProgramTests
    {
        // Nothing listens here: the port of the service as the program reads it ({DbLocation}\signal.dat).
        private const int NoServicePort = 18141;

        private static void PointAtService(int port)
        {
            var dbLocation = ConfigurationManager.AppSettings["DbLocation"];
            Directory.CreateDirectory(dbLocation);
            File.WriteAllText(Path.Combine(dbLocation, "signal.dat"), "{\"Port\":" + port + "}");
        }

        private static string Capture(Action run)
        {
            var output = new StringWriter();
            var console = Console.Out;
            Console.SetOut(TextWriter.Synchronized(output));
            try
            {
                run();
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString();
        }

        /// <summary>
        /// The window as its start leaves it before the service answers: the page host set up and
        /// listening to the page (the form's own LoadWebViewPageAsync), not shown, so no
        /// connection is tried.
        /// </summary>
        private static frmMain PageHost()
        {
            var form = new frmMain(new string[0]);
            var load = typeof(frmMain).GetMethod("LoadWebViewPageAsync", BindingFlags.Instance | BindingFlags.NonPublic);
            var started = (Task)load.Invoke(form, null);
            // The form made this thread a WinForms one: its awaits come back through the messages.
            for (int i = 0; i < 1000 && !started.IsCompleted; i++)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            started.GetAwaiter().GetResult();
            return form;
        }

        private static void Post(frmMain form, string type, object payload)
        {
            form._webViewManager.WebView.CoreWebView2.RaiseWebMessageReceived(JsonConvert.SerializeObject(new { Type = type, Payload = payload }));
        }

        [Fact]
        public void Start_WithoutService_RetriesThenTellsTheUserAndEnds()
        {
            PointAtService(NoServicePort);
            bool opened = false;
            System.Collections.Generic.List<string> boxes = null;
            var output = Capture(() =>
            {
                var window = new frmMain(new string[0]);
                // The program ends itself once its retries are spent (about 30 s); past 90 s the test closes it.
                using (new System.Threading.Timer(_ => window.BeginInvoke((Action)window.Close), null, 90000, Timeout.Infinite))
                {
                    boxes = WinFormsRun.Run(window, form => opened = form.Visible, closeWhenDone: false);
                }
            });

            Assert.True(opened);
            Assert.Contains("[WebView2] ready: stand-in, no page is rendered under Mono", output);
            Assert.Contains("Conectando con el servidor (intento 3/3)...", output);
            Assert.Contains("No fue posible conectarse al servidor. contacte al administrador.", output);
            Assert.Contains("Error de Conexión: Error al conectar con el servidor: No se pudo conectar  después de 3 intentos.", boxes);
        }

        [Fact]
        public void About_SendsTheVersionAndAddressToThePage()
        {
            var output = Capture(() =>
            {
                var form = PageHost();
                Post(form, "WebViewMessage", new { providerType = "About", documentType = "https://docs.example/acerca" });
                form.Dispose();
            });

            Assert.Contains("[WebView2] script: openAboutModal({\"version\":\"0.0.0.0\",\"type\":\"BriteVex XML en linea+\",\"url\":\"https://docs.example/acerca\"});", output);
        }

        [Fact]
        public void Exit_ClosesTheWindow()
        {
            var form = PageHost();
            Post(form, "WebViewMessage", new { providerType = "Exit" });

            Assert.True(form.IsDisposed);
        }

        [Fact]
        public void JsRuntimeError_IsWrittenToTheLog()
        {
            var form = PageHost();
            var error = "ReferenceError: loadCompanie is not defined " + Guid.NewGuid();
            Post(form, "jsRuntimeError", new { value = error });
            form.Dispose();

            var logs = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs", $"Log{DateTime.Now:ddMMyyyy}.txt");
            Assert.Contains(error, File.ReadAllText(logs));
        }

        /// <summary>
        /// The company configuration with no company open: only the loading panel comes and goes.
        /// </summary>
        [Fact]
        public void CompanyConfiguration_WithNoCompanyOpen_ShowsNoProfile()
        {
            var output = Capture(() =>
            {
                var form = PageHost();
                typeof(frmMain).GetField("_companyProfileService", BindingFlags.Instance | BindingFlags.NonPublic)
                    .SetValue(form, new CompanyProfileService(form));
                Post(form, "WebViewMessage", new { providerType = "CompanyConfigurationManagerService", documentType = Guid.NewGuid().ToString() });
                form.Dispose();
            });

            Assert.Contains("[WebView2] script: loadingPanel(true, 'Cargando configuración')", output);
            Assert.Contains("[WebView2] script: loadingPanel(false)", output);
            Assert.DoesNotContain("showCompanyProps", output);
        }
    }
}
