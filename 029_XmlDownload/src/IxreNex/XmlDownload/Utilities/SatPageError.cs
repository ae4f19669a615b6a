/*
 * Page error kinds; None is the enum's zero, so default value.
 */
using Microsoft.Playwright;
using IxreNex.Common;

namespace IxreNex.XmlDownload.Utilities
{
    public enum SatPageError { None, ErrorPage, BlankPage, ExpiredSession, ServiceUnavailable }
}
