using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Threading.Tasks;
using IxreNex.WF.Services;
using Xunit;

namespace IxreNex.Tests
{
    public class WebView2StandInTests
    {
        /// <summary>
        /// The program's page host (WebView2HostController) on a form under Xvfb, with the WebView2
        /// stand-in: scripts and navigations go to the output, the load completes, and a message the
        /// page posts reaches the program's handler.
        /// </summary>
        [Fact]
        public void PageHost_WritesScriptsAndPassesPageMessagesOn()
        {
            var output = new StringWriter();
            var console = Console.Out;
            var received = new List<string>();
            bool? loaded = null;
            string answer = null;
            Console.SetOut(TextWriter.Synchronized(output));
            try
            {
                WinFormsRun.Run(new Form(), form =>
                {
                    var host = new WebView2HostController(form);
                    host.InitializeWebViewAsync(m => { received.Add(m); return Task.CompletedTask; }).GetAwaiter().GetResult();
                    form.Controls.Add(host.WebView);
                    host.WebView.Show();
                    host.PageLoaded += (s, e) => loaded = e.IsSuccess;

                    host.WebView.Source = new Uri("http://localhost/index.html");
                    answer = host.WebView.CoreWebView2.ExecuteScriptAsync("loadingPanel(true, 'Cargando')").Result;
                    host.WebView.CoreWebView2.RaiseWebMessageReceived("{\"Type\":\"jsRuntimeError\",\"Payload\":{}}");
                    // The load and the message are delivered through the form's message loop.
                    for (int i = 0; i < 1000 && (loaded == null || received.Count == 0); i++)
                    {
                        Application.DoEvents();
                        System.Threading.Thread.Sleep(10);
                    }
                });
            }
            finally
            {
                Console.SetOut(console);
            }

            var lines = output.ToString();
            Assert.Contains("[WebView2] navigate: http://localhost/index.html", lines);
            Assert.Contains("[WebView2] script: loadingPanel(true, 'Cargando')", lines);
            Assert.Equal("null", answer);
            Assert.True(loaded);
            Assert.Equal(new[] { "{\"Type\":\"jsRuntimeError\",\"Payload\":{}}" }, received);
        }
    }
}
