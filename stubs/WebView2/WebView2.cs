// Stand-in for Microsoft.Web.WebView2.WinForms (the WebView2 browser control of the
// Microsoft.Web.WebView2 package, whose native loader does not run under Mono): the WebView2
// control and its creation properties, as the desktop program (012) uses them. It is a plain
// WinForms Control that renders no page: it only paints a note saying so. Navigations and scripts
// go to its CoreWebView2 (Core.cs), which writes them to the program's output.
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Web.WebView2.Core;

namespace Microsoft.Web.WebView2.WinForms
{
    public class CoreWebView2CreationProperties
    {
        public string UserDataFolder { get; set; }
    }

    public class WebView2 : Control
    {
        public CoreWebView2CreationProperties CreationProperties { get; set; }

        /// <summary>Null until EnsureCoreWebView2Async (or setting Source) has run.</summary>
        public CoreWebView2 CoreWebView2 { get; private set; }

        public event EventHandler<CoreWebView2NavigationCompletedEventArgs> NavigationCompleted;

        public event EventHandler<CoreWebView2WebMessageReceivedEventArgs> WebMessageReceived;

        public Task EnsureCoreWebView2Async(CoreWebView2Environment environment = null)
        {
            if (CoreWebView2 == null)
            {
                CoreWebView2 = new CoreWebView2(OnNavigated, OnWebMessage);
                CoreWebView2.Write("ready: stand-in, no page is rendered under Mono");
            }
            return Task.CompletedTask;
        }

        /// <summary>Setting it navigates (initializing the core first, as the real control does).</summary>
        public Uri Source
        {
            get => CoreWebView2?.Source;
            set
            {
                EnsureCoreWebView2Async();
                CoreWebView2.Navigate(value);
            }
        }

        public Task<string> ExecuteScriptAsync(string script)
        {
            if (CoreWebView2 == null)
                return Task.FromException<string>(new InvalidOperationException("CoreWebView2 is not initialized yet."));
            return CoreWebView2.ExecuteScriptAsync(script);
        }

        /// <summary>Nothing is ever loading, so there is nothing to stop.</summary>
        public void Stop()
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            TextRenderer.DrawText(e.Graphics, "WebView2 stand-in: no page is rendered here (see the program's output)", Font,
                ClientRectangle, ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
        }

        // A navigation "completes" after the navigating call has returned, on the control's
        // (UI) thread, else the caller's context, as a browser's does. The page is not there to fail.
        private void OnNavigated(Uri uri)
        {
            var args = new CoreWebView2NavigationCompletedEventArgs(true, CoreWebView2WebErrorStatus.Unknown);
            SendOrPostCallback raise = _ => NavigationCompleted?.Invoke(this, args);
            var context = SynchronizationContext.Current;
            if (IsHandleCreated)
                BeginInvoke(raise, (object)null);
            else if (context != null)
                context.Post(raise, null);
            else
                ThreadPool.QueueUserWorkItem(_ => raise(null));
        }

        // A page message arrives on the control's thread.
        private void OnWebMessage(string message)
        {
            CoreWebView2.Write("page: " + message);
            var args = new CoreWebView2WebMessageReceivedEventArgs(message);
            if (IsHandleCreated && InvokeRequired)
                Invoke((Action)(() => WebMessageReceived?.Invoke(this, args)));
            else
                WebMessageReceived?.Invoke(this, args);
        }
    }
}
