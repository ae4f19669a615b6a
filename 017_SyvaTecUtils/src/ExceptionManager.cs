/*
 * Turns exceptions into user-facing "code - text" strings and appends a timestamped entry to a
 * daily log file. Both ManageException overloads log, then map the exception to a message through
 * _errors, which the static constructor fills once. The detailed overload unwraps inner exceptions
 * recursively and returns CustomException codes directly. For other exceptions it picks an
 * Error.Code by searching the message for number substrings.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
namespace SyvaTec.Utils
{
    public static class ExceptionManager
    {
        private static Dictionary<int, string> _errors;

        /// <summary>
        /// Always answers with the InternalSystemError message, whatever the exception type; ex
        /// must not be null because its Message is read.
        /// </summary>
        public static string ManageException(System.Exception ex)
        {
            Log(ex.Message, ex.ToString(), "");

            string errorMessage = GetErrorMessage(SyvaTec.Utils.Error.Code.InternalSystemError);

            return errorMessage;
        }


        /// <summary>
        /// rename is inserted into the log file name; the empty default writes to the shared daily
        /// file.
        /// </summary>
        public static string ManageException(System.Exception ex, string extraInfo, string rename = "")
        {
            string errorMessage = "";

            if (ex != null)
            {
                StackTrace stackTrace = new StackTrace(ex, true);
                // Frame 0 is the deepest frame, where the exception was thrown; without debug
                // symbols the line number comes back as 0.
                StackFrame frame = stackTrace.GetFrame(0); // Obtiene el frame donde se lanzó la excepción

                string methodName = frame?.GetMethod()?.Name ?? "Método desconocido";
                int lineNumber = frame?.GetFileLineNumber() ?? 0;

                string detailedInfo = string.Format("[Método: {0}, Línea: {1}, ExtraInfo: {2}]", methodName, lineNumber, extraInfo);

                // Unir la información detallada al ExtraInfo existente
                extraInfo += "detailedInfo: " + detailedInfo;

                // The exception's own ExtraInfo, when present, is logged ahead of the gathered
                // details. Code "E1" with message "Falta id" returns "E1 - Falta id".
                if (ex is CustomException)
                {
                    var exception = (CustomException)ex;
                    if (!string.IsNullOrWhiteSpace(exception.ExtraInfo))
                    {
                        Log(exception.Message, exception.ExtraInfo + " " + extraInfo, rename);
                    }
                    else
                    {
                        Log(exception.Message, extraInfo, rename);
                    }

                    return exception.Code + " - " + exception.Message;
                }
                else if (ex.InnerException != null)
                {
                    // Wrapping exceptions are not logged themselves; the inner one is handled with
                    // the details gathered so far, but with the default empty rename.
                    return ManageException(ex.InnerException, extraInfo);
                }
                else if (ex.Message != null)
                {
                    Log(ex.Message, extraInfo, rename);
                    // Plain substring checks in this order, so a message holding both "400" and
                    // "404" maps to EmptyParameters, and "14002" also matches "400".
                    if (ex.Message.Contains("400"))
                    {
                        return GetErrorMessageDetail(ex.Message, SyvaTec.Utils.Error.Code.EmptyParameters);
                    }
                    else if (ex.Message.Contains("402"))
                    {
                        return GetErrorMessageDetail(ex.Message, SyvaTec.Utils.Error.Code.ParametersBadFormat);
                    }
                    else if (ex.Message.Contains("404"))
                    {
                        return GetErrorMessage(SyvaTec.Utils.Error.Code.TokenNotFound);
                    }
                    else if (ex.Message.Contains("401"))
                    {
                        return GetErrorMessage(SyvaTec.Utils.Error.Code.TokenInvalid);
                    }
                    else if (ex.Message.Contains("500"))
                    {

                        return GetErrorMessage(SyvaTec.Utils.Error.Code.InternalSystemError);
                    }
                    else
                    {
                        return GetErrorMessageDetail(ex.Message, SyvaTec.Utils.Error.Code.UnexpectedError);
                    }
                }
            }
            // Reached by a null ex or by one whose Message is null; only the null case is logged,
            // with extraInfo as the message.
            if (ex == null) Log(extraInfo, "", rename);

            errorMessage = GetErrorMessage(SyvaTec.Utils.Error.Code.UnexpectedError);


            return errorMessage;

        }




        /// <summary>
        /// Known codes yield "code - text." with a trailing period; an absent code such as 999
        /// returns just "999".
        /// </summary>
        private static string GetErrorMessage(int code)
        {
            if (_errors.ContainsKey(code))
            {
                return string.Format("{0} - {1}.", code, _errors[code]);
            }
            else
            {
                //Si no existe el codigo regresamos el mismo codigo
                return string.Format("{0}", code);
            }
        }

        /// <summary>
        /// 9 is the length of the Detail":" marker, so the substring starts at the value, which
        /// ends at the next quote: {"Detail":"Bad id"} yields "Bad id". Without the marker or a
        /// closing quote it falls back to GetErrorMessage(code).
        /// </summary>
        private static string GetErrorMessageDetail(string message, int code)
        {
            int position = message.IndexOf("Detail\":\"");
            if (position < 0) return GetErrorMessage(code);
            message = message.Substring(position + 9);
            position = message.IndexOf("\"");
            if (position < 0) return GetErrorMessage(code);
            return message.Substring(0, position);
        }

        private static void Log(string message, string extraInfo, string rename = "")
        {

            string baseDirectory = @"C:\DescargasSyvaTec\Bitacoras servicios"; 
            

            // Crear la instancia de DirectoryInfo para el directorio base
            DirectoryInfo d = new DirectoryInfo(baseDirectory);
            // Verificar si el directorio existe y crearlo si no es así
            if (d.Exists == false)
            {
                // Directory creation sits outside the try block, so a failure here reaches the
                // caller.
                d.Create();
            }
            // rename goes directly before the yyyyMMdd date with no separator, giving one file per
            // rename per day.
            string url = baseDirectory + @"\Orchestrator_log_" + rename + DateTime.Now.ToString("yyyyMMdd") + ".txt";


            try
            {

                // hh is the 12-hour clock with no AM/PM marker, so morning and afternoon entries
                // show the same hours.
                message = DateTime.Now.ToString("yyyy-MM-dd:hh-mm-ss") + " - " + message;
                message = message + "\r\nExtra Info: " + extraInfo;
                // Appended entries get a leading CRLF so that each one starts on its own line; a
                // new file starts without one.
                if (File.Exists(url))
                {
                    File.AppendAllText(url, "\r\n" + message);
                }
                else
                {
                    File.WriteAllText(url, message);
                }

            }
            catch (Exception)
            {
            }
        }



        static ExceptionManager()
        {

            _errors = new Dictionary<int, string>() {
            { Error.Code.ServiceNotFound , "No se pudo establecer la comunicación, verifique que tenga conexión con Internet"},
            { Error.Code.UnedxpectedError , "Problemas al autenticar petición, @code@ - @error@"},
            { Error.Code.InternalSystemError , "El servicio no esta disponible inténtelo mas tarde"},
            { Error.Code.UnexpectedError, "No se pudo procesar la solicitud, @code@ - @error@" },
            { Error.Code.Undefined, "Desconocido" }
            };
        }
    }
}
