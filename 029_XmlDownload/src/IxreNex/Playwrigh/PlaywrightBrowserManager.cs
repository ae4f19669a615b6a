using System;
using System.Collections.Concurrent;
using System.Configuration;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Playwright;
using IxreNex.Abstractions.Playwrigh;

namespace IxreNex.Playwrigh
{
    /// <summary>
    /// The engine's one Chromium, driven by Playwright, and a browser context per company (its
    /// cookies are the company's portal session). Playwright can't download its own browser here:
    /// it starts the one at the setting ChromiumPath (Debian's /usr/bin/chromium when unset),
    /// headless, with no sandbox and no background networking.
    /// </summary>
    public class PlaywrightBrowserManager
    {
        private static readonly string[] ChromiumArgs =
        {
            "--headless", "--no-sandbox", "--disable-gpu", "--disable-quic", "--no-first-run",
            "--disable-background-networking", "--disable-component-update", "--disable-sync"
        };

        private readonly SemaphoreSlim _startLock = new SemaphoreSlim(1, 1);
        private IPlaywright _playwright;
        private IBrowser _browser;

        /// <summary>
        /// Los contextos abiertos, por empresa.
        /// </summary>
        public ConcurrentDictionary<string, BrowserContextInfo> CompanyContexts { get; set; } = new ConcurrentDictionary<string, BrowserContextInfo>();

        /// <summary>
        /// Starts Playwright and Chromium, unless the browser is already up.
        /// </summary>
        public async Task PlaywrightStart()
        {
            await _startLock.WaitAsync();
            try
            {
                if (IsBrowserAlive())
                    return;
                _playwright = _playwright ?? await Playwright.CreateAsync();
                _browser = await _playwright.Chromium.LaunchAsync(new BrowserTypeLaunchOptions
                {
                    ExecutablePath = ConfigurationManager.AppSettings["ChromiumPath"] ?? "/usr/bin/chromium",
                    Headless = true,
                    Args = ChromiumArgs
                });
            }
            finally
            {
                _startLock.Release();
            }
        }

        public bool IsBrowserAlive()
        {
            return _browser != null && _browser.IsConnected;
        }

        /// <summary>
        /// Forgets a browser that died, and the contexts that were in it, so that PlaywrightStart
        /// starts a new one.
        /// </summary>
        public void ResetDeadBrowser()
        {
            if (IsBrowserAlive())
                return;
            _browser = null;
            CompanyContexts.Clear();
        }

        /// <summary>
        /// The company's context (opened in the browser the first time it is asked for).
        /// </summary>
        public async Task<BrowserContextInfo> GetOrCreateContextAsync(string RFC)
        {
            if (CompanyContexts.TryGetValue(RFC, out var info) && info.BrowserContext != null)
                return info;
            if (!IsBrowserAlive())
                await PlaywrightStart();
            info = new BrowserContextInfo(await _browser.NewContextAsync(new BrowserNewContextOptions { AcceptDownloads = true }), RFC);
            CompanyContexts[RFC] = info;
            return info;
        }

        public async Task CloseContextAsync(string RFC)
        {
            if (CompanyContexts.TryRemove(RFC, out var info) && info.BrowserContext != null)
            {
                try
                {
                    await info.BrowserContext.CloseAsync();
                }
                catch (PlaywrightException)
                {
                    // The browser is already gone with its contexts.
                }
            }
        }

        /// <summary>
        /// Closes every company's context and the browser.
        /// </summary>
        public async Task ClosePlaywrightContexts()
        {
            foreach (var rfc in CompanyContexts.Keys.ToList())
            {
                await CloseContextAsync(rfc);
            }
            if (_browser != null)
            {
                await _browser.CloseAsync();
                _browser = null;
            }
            _playwright?.Dispose();
            _playwright = null;
        }
    }
}
