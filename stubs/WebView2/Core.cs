// Stand-in for Microsoft.Web.WebView2.Core (the WebView2 browser core of the Microsoft.Web.WebView2
// package, whose native loader does not run under Mono): the environment, the CoreWebView2 object,
// its settings and the event-args types that the desktop program (012) names. No page is rendered:
// each script and message that the program sends to the page is written to the program's output,
// one line each, starting with "[WebView2]"; a caller raises the page's messages with
// CoreWebView2.RaiseWebMessageReceived. Written from what 012's code calls.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Microsoft.Web.WebView2.Core
{
    /// <summary>Browser arguments that the environment is created with (kept, never used: no browser runs).</summary>
    public class CoreWebView2EnvironmentOptions
    {
        public string AdditionalBrowserArguments { get; set; }
    }

    /// <summary>The browser environment a WebView2 control is initialized with.</summary>
    public class CoreWebView2Environment
    {
        private CoreWebView2Environment()
        {
        }

        /// <summary>No browser is started here, so the folders and options are not used.</summary>
        public static Task<CoreWebView2Environment> CreateAsync(string browserExecutableFolder = null, string userDataFolder = null,
            CoreWebView2EnvironmentOptions options = null)
        {
            return Task.FromResult(new CoreWebView2Environment());
        }
    }

    /// <summary>The page's settings; they are kept and change nothing, since no page is rendered.</summary>
    public class CoreWebView2Settings
    {
        public bool AreDevToolsEnabled { get; set; } = true;
        public bool AreDefaultContextMenusEnabled { get; set; } = true;
        public bool IsStatusBarEnabled { get; set; } = true;
        public bool IsZoomControlEnabled { get; set; } = true;
        public bool IsBuiltInErrorPageEnabled { get; set; } = true;
    }

    public enum CoreWebView2WebErrorStatus
    {
        Unknown = 0
    }

    /// <summary>
    /// The browser core behind a WebView2 control. Scripts and messages sent to the page are written
    /// to the output; a script's answer is the JSON "null" that a page without that function gives.
    /// </summary>
    public class CoreWebView2
    {
        internal const string Prefix = "[WebView2] ";

        private readonly Action<Uri> _navigated;
        private readonly Action<string> _messagePosted;

        internal CoreWebView2(Action<Uri> navigated, Action<string> messagePosted)
        {
            _navigated = navigated;
            _messagePosted = messagePosted;
        }

        public CoreWebView2Settings Settings { get; } = new CoreWebView2Settings();

        internal Uri Source { get; private set; }

        /// <summary>Raised for requests that match a filter; no page loads here, so it is never raised.</summary>
        public event EventHandler<CoreWebView2WebResourceRequestedEventArgs> WebResourceRequested;

        public Task<string> ExecuteScriptAsync(string javaScript)
        {
            Write("script: " + javaScript);
            return Task.FromResult("null");
        }

        public void PostWebMessageAsJson(string webMessageAsJson)
        {
            Write("message: " + webMessageAsJson);
        }

        public void Reload()
        {
            Write("reload: " + Source);
            _navigated(Source);
        }

        /// <summary>
        /// Raises WebMessageReceived as if the page had called window.chrome.webview.postMessage with
        /// this string (the program's page posts its {Type, Payload} envelope as JSON text).
        /// </summary>
        public void RaiseWebMessageReceived(string json)
        {
            _messagePosted(json);
        }

        internal void Navigate(Uri uri)
        {
            Source = uri;
            Write("navigate: " + uri);
            _navigated(uri);
        }

        internal static void Write(string line)
        {
            Console.WriteLine(Prefix + line.Replace("\r", "\\r").Replace("\n", "\\n"));
        }
    }

    public class CoreWebView2NavigationCompletedEventArgs : EventArgs
    {
        // Named as the program's WebView2HostController writes them when it makes these args itself.
        private bool _isSuccess;
        private CoreWebView2WebErrorStatus _webErrorStatus;

        internal CoreWebView2NavigationCompletedEventArgs(bool isSuccess, CoreWebView2WebErrorStatus webErrorStatus)
        {
            _isSuccess = isSuccess;
            _webErrorStatus = webErrorStatus;
        }

        public bool IsSuccess => _isSuccess;

        public CoreWebView2WebErrorStatus WebErrorStatus => _webErrorStatus;
    }

    public class CoreWebView2WebMessageReceivedEventArgs : EventArgs
    {
        private readonly string _message;

        internal CoreWebView2WebMessageReceivedEventArgs(string message)
        {
            _message = message;
        }

        /// <summary>The string the page posted.</summary>
        public string TryGetWebMessageAsString() => _message;
    }

    public class CoreWebView2HttpRequestHeaders
    {
        private readonly Dictionary<string, string> _headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public void SetHeader(string name, string value)
        {
            _headers[name] = value;
        }
    }

    public class CoreWebView2WebResourceRequest
    {
        public CoreWebView2HttpRequestHeaders Headers { get; } = new CoreWebView2HttpRequestHeaders();
    }

    public class CoreWebView2WebResourceRequestedEventArgs : EventArgs
    {
        public CoreWebView2WebResourceRequest Request { get; } = new CoreWebView2WebResourceRequest();
    }
}
