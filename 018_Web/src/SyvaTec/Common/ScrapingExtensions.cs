using System;
using System.Threading.Tasks;
using Microsoft.Playwright;

namespace SyvaTec.Common
{
    /// <summary>
    /// Extensions the Playwright scraper calls on the portal's texts, locators and dates.
    /// </summary>
    public static class ScrapingExtensions
    {
        /// <summary>"1,234" as "1234".</summary>
        public static string RemoveComma(this string text)
        {
            return text?.Replace(",", string.Empty).Trim();
        }

        /// <summary>
        /// Clicks the element, up to three tries; returns 0 when a click went through, else the
        /// number of failed tries.
        /// </summary>
        public static async Task<int> ClickWithRetryAsync(this ILocator locator, int tries = 3)
        {
            int errors = 0;
            for (int i = 0; i < tries; i++)
            {
                try
                {
                    await locator.First.ClickAsync(new LocatorClickOptions { Timeout = 5000 });
                    return 0;
                }
                catch (Exception)
                {
                    errors++;
                    await Task.Delay(500);
                }
            }
            return errors;
        }

        /// <summary>The date as yyyyMMddHHmmss (a file-name piece).</summary>
        public static string ToCompact2(this DateTime date)
        {
            return date.ToString("yyyyMMddHHmmss");
        }
    }
}
