/*
 * Turns exceptions from web calls into short "code - message" strings for display, and writes some
 * of them to a daily text log. The WebException overload maps the transport status and HTTP status
 * to entries in the static _errors table. The general overload returns a CustomException's own
 * code and message, otherwise walks to the innermost exception and matches HTTP status numbers
 * found in its message text. GetErrorMessage formats a table entry, while GetErrorMessageDetail
 * first tries to pull a quoted Detail value out of a JSON-style message. The table is built once
 * in the static constructor and is only read afterwards.
 */
using System;
using System.IO;
using System.Net;
using System.Collections.Generic;

namespace IxreNex.XmlDownload.PlatformCFDI.Utils
{
    public static class ExceptionManager
    {
        private const string LogDirectory = "C:\\DescargasSyvaTec\\Bitacoras servicios";
        /// <summary>
        /// This is the text that comes before the detail value in a JSON-style error body;
        /// GetErrorMessageDetail returns whatever follows it, up to the next double quote.
        /// </summary>
        private const string DetailMarker = "Detail\":\"";

        /// <summary>
        /// Only codes present in this table may be passed to GetErrorMessage, because the indexer
        /// throws KeyNotFoundException for any other code.
        /// </summary>
        private static Dictionary<int, string> _errors;

        static ExceptionManager()
        {
            _errors = new Dictionary<int, string>()
      {
        {
          100,
          "No se pudo establecer la comunicación, verifique que tenga conexión con Internet"
        },
        {
          215,
          "El Token ha caducado o no es válido. Intente de nuevo"
        },
        {
          125,
          "El servicio no esta disponible para esta licencia"
        },
        {
          108,
          "El servicio no esta disponible inténtelo mas tarde"
        },
        {
          131,
          "El servicio no esta disponible inténtelo mas tarde"
        },
        {
          109,
          "No se pudo procesar la solicitud, @code@ - @error@"
        },
        {
          113,
          "Problema al procesar respuesta de plataforma"
        }
      };
        }

        public static string ManageException(WebException ex)
        {
            switch (ex.Status)
            {
                // Name-resolution and timeout failures all mean no usable connection, so they
                // share code 100.
                case WebExceptionStatus.NameResolutionFailure:
                case WebExceptionStatus.Timeout:
                case WebExceptionStatus.ProxyNameResolutionFailure:
                    return GetErrorMessage(100);
                case WebExceptionStatus.ConnectFailure:
                    return GetErrorMessage(108);
                case WebExceptionStatus.ProtocolError:
                    // Only 401, 402 and 403 get specific codes. Any other HTTP status, or a
                    // protocol error with no response, falls through to 131; for example, a 404
                    // gives "131 - El servicio no esta disponible inténtelo mas tarde."
                    if (ex.Response != null)
                    {
                        HttpWebResponse response = (HttpWebResponse)ex.Response;
                        switch (response.StatusCode)
                        {
                            case HttpStatusCode.Unauthorized:
                                return GetErrorMessage(215);
                            case HttpStatusCode.PaymentRequired:
                                return GetErrorMessage(125);
                            case HttpStatusCode.Forbidden:
                                return GetErrorMessage(125);
                        }
                    }
                    return GetErrorMessage(131);
                default:
                    // Every other status, such as a secure-channel failure, is reported as 113.
                    return GetErrorMessage(113);
            }
        }

        /// <summary>
        /// The method calls itself until it reaches the innermost exception, unless a
        /// CustomException is found first, and it passes extraInfo along unchanged. For a
        /// CustomException the caller's extraInfo is ignored and the exception's own ExtraInfo is
        /// logged.
        /// </summary>
        public static string ManageException(Exception ex, string extraInfo)
        {
            if (ex is CustomException)
            {
                CustomException customException = (CustomException)ex;
                if (!string.IsNullOrWhiteSpace(customException.ExtraInfo))
                {
                    Log(customException.Message, customException.ExtraInfo);
                }
                return customException.Code + " - " + customException.Message;
            }

            if (ex.InnerException != null)
            {
                return ManageException(ex.InnerException, extraInfo);
            }

            if (ex.Message == null)
            {
                return GetErrorMessageDetail(ex.Message, 113);
            }

            // Every non-custom exception that reaches this point is logged before its message is
            // matched.
            Log(ex.Message, extraInfo);
            // The checks run in this order and match the number anywhere in the text, so a message
            // containing both "400" and "401" yields 109.
            if (ex.Message.Contains("400"))
            {
                return GetErrorMessageDetail(ex.Message, 109);
            }
            if (ex.Message.Contains("402"))
            {
                return GetErrorMessageDetail(ex.Message, 125);
            }
            if (ex.Message.Contains("404"))
            {
                return GetErrorMessage(131);
            }
            if (ex.Message.Contains("401"))
            {
                return GetErrorMessage(215);
            }
            // An HTTP 500 found in the text is reported the same way as a refused connection, as
            // 108.
            if (ex.Message.Contains("500"))
            {
                return GetErrorMessage(108);
            }
            return GetErrorMessageDetail(ex.Message, 113);
        }

        /// <summary>
        /// For example, code 215 gives "215 - El Token ha caducado o no es válido. Intente de
        /// nuevo." with a period appended after the table text.
        /// </summary>
        private static string GetErrorMessage(int code)
        {
            return string.Format("{0} - {1}.", code, _errors[code]);
        }

        /// <summary>
        /// For the message {"Detail":"Fecha inválida"}, the text after the marker is cut at the
        /// next quote, which returns "Fecha inválida" with no code prefix. If the marker or the
        /// closing quote is missing, the table message for the code is returned instead.
        /// </summary>
        private static string GetErrorMessageDetail(string message, int code)
        {
            int index = message.IndexOf(DetailMarker);
            if (index < 0)
            {
                return GetErrorMessage(code);
            }

            message = message.Substring(index + DetailMarker.Length);
            index = message.IndexOf("\"");
            if (index < 0)
            {
                return GetErrorMessage(code);
            }
            return message.Substring(0, index);
        }

        /// <summary>
        /// Creates the log folder if it is missing, then writes to one file per calendar day whose
        /// name contains yyyyMMdd, so all entries from the same day share a file.
        /// </summary>
        private static void Log(string message, string extraInfo)
        {
            DirectoryInfo directory = new DirectoryInfo(LogDirectory);
            if (!directory.Exists)
            {
                directory.Create();
            }

            string logFile = LogDirectory + "\\service_log_" + DateTime.Now.ToString("yyyyMMdd") + ".txt";
            message = DateTime.Now.ToString("yyyy-MM-dd:hh-mm-ss") + " - " + message;
            message = message + "\r\nExtra Info: " + extraInfo;
            // Only appended entries get a leading CRLF, so a new file does not start with a blank
            // line.
            if (File.Exists(logFile))
            {
                File.AppendAllText(logFile, "\r\n" + message);
            }
            else
            {
                File.WriteAllText(logFile, message);
            }
        }
    }
}
