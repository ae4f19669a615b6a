using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using Microsoft.Playwright;

namespace IxreNex.Playwrigh
{
    /// <summary>
    /// El navegador Chromium (Playwright) que comparten los workers de scraping: lo arranca, sabe
    /// si sigue vivo y lleva un contexto de navegador por empresa.
    /// </summary>
    public class PlaywrightBrowserManager
    {
        private readonly object _lock = new object();
        private IPlaywright _playwright;
        private IBrowser _browser;

        public ConcurrentDictionary<string, IBrowserContext> CompanyContexts { get; } = new ConcurrentDictionary<string, IBrowserContext>();

        public bool IsBrowserAlive()
        {
            var browser = _browser;
            return browser != null && browser.IsConnected;
        }

        public void PlaywrightStart()
        {
            lock (_lock)
            {
                if (IsBrowserAlive()) return;
                _playwright ??= Microsoft.Playwright.Playwright.CreateAsync().GetAwaiter().GetResult();
                _browser = _playwright.Chromium.LaunchAsync(new BrowserTypeLaunchOptions { Headless = true }).GetAwaiter().GetResult();
            }
        }

        public void ResetDeadBrowser()
        {
            lock (_lock)
            {
                if (_browser != null && !_browser.IsConnected)
                {
                    CompanyContexts.Clear();
                    _browser = null;
                }
            }
        }

        public async Task CloseContextAsync(string companyKey)
        {
            if (companyKey != null && CompanyContexts.TryRemove(companyKey, out var context))
                await context.CloseAsync();
        }

        public async Task ClosePlaywrightContexts()
        {
            foreach (var key in CompanyContexts.Keys)
                await CloseContextAsync(key);
        }
    }
}
