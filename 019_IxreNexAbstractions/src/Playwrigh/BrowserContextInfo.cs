/*
 * Tracks one RFC's session, either through a Playwright context or in HTTP-only mode, together
 * with the login cookies, a session flag and UTC timestamps for creation, login and attempt.
 */
using Microsoft.Playwright;
using System;
using System.Net;

namespace IxreNex.Abstractions.Playwrigh
{
    public class BrowserContextInfo : IBrowserContextInfo
    {
        // Playwright browser context (null when using HttpClient-only mode)
        public IBrowserContext BrowserContext { get; set; }
        public string RFC { get; set; }
        public bool SessionActiva { get; set; }

        // Cookies del login exitoso
        public System.Net.CookieContainer HttpLoginCookies { get; set; }
        public DateTime CreationDate { get; set; }
        private bool _loginSuccess { get; set; }
        /// <summary>
        /// Setting true also stamps LoginDateTime with the current UTC time; setting false leaves
        /// any earlier LoginDateTime in place.
        /// </summary>
        public bool loginSuccess { get => _loginSuccess; set { _loginSuccess = value; if (value) LoginDateTime = DateTime.UtcNow; } }
        public DateTime? LoginDateTime { get; set; }
        /// <summary>
        /// Not set by anything here, so it stays null until a caller assigns it.
        /// </summary>
        public DateTime? IntentoDateTime { get; set; }

        /// <summary>
        /// Both constructors stamp CreationDate in UTC at construction.
        /// </summary>
        public BrowserContextInfo(IBrowserContext browserContext, string rfc)
        {            
            BrowserContext = browserContext;
            CreationDate = DateTime.UtcNow;
            RFC = rfc;
        }

        /// <summary>
        /// Leaves BrowserContext null, so code that uses Playwright has to check it before use.
        /// </summary>
        public BrowserContextInfo(string rfc)
        {
            BrowserContext = null; // For HttpClient-only mode
            CreationDate = DateTime.UtcNow;
            RFC = rfc;
        }
    }
}
