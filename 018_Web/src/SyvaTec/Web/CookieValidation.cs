/*
 * Reads the cookies the WinINet cache holds for a URI, including HttpOnly cookies, and loads them
 * into a CookieContainer.
 */
using System;
using System.Runtime.InteropServices;
using System.Net;
using System.Text;

namespace SyvaTec.Web
{
    class CookieValidation
    {
        const int InternetCookieHttponly = 0x2000;

        [DllImport("wininet.dll", SetLastError = true)]
        public static extern bool InternetGetCookieEx(
            string url,
            string cookieName,
            StringBuilder cookieData,
            ref int size,
            int dwFlags,
            IntPtr lpReserved);

        public static CookieContainer GetUriCookieContainer(Uri uri)
        {
            CookieContainer cookies = null;
            int datasize = 100000; // Reservar k de datos.
            StringBuilder cookieData = new StringBuilder(datasize);
            // The HttpOnly flag makes WinINet return HttpOnly cookies as well. If the
            // 100000-character buffer is too small, the call fails and sets datasize to the size
            // needed, which the retry then uses.
            if (!InternetGetCookieEx(uri.ToString(), null, cookieData, ref datasize, InternetCookieHttponly, IntPtr.Zero))
            {
                if (datasize < 0) return null;

                cookieData = new StringBuilder(datasize);
                if (!InternetGetCookieEx(uri.ToString(), null, cookieData, ref datasize, InternetCookieHttponly, IntPtr.Zero))
                    return null;
            }
            if (cookieData.Length > 0)
            {
                cookies = new CookieContainer();
                // WinINet separates cookies with semicolons, while SetCookies expects commas, so
                // "a=1; b=2" becomes "a=1, b=2". When no cookie data comes back, the method
                // returns null.
                cookies.SetCookies(uri, cookieData.ToString().Replace(';', ','));
            }
            return cookies;
        }
    }
}
