/*
 * Exception that carries an optional Code and ExtraInfo next to its message; ExceptionManager logs
 * the ExtraInfo and returns the Code and message joined by a hyphen.
 */
using System;

namespace SyvaTec.Utils
{
    public class CustomException : Exception
    {
        public string Code { get; set; }
        public string ExtraInfo { get; set; }

        public CustomException(string message) : base(message)
        {
        }

        public CustomException(string code, string message) : base(message)
        {
            Code = code;
        }

        public CustomException(string code, string message, string extraInfo) : base(message)
        {
            Code = code;
            ExtraInfo = extraInfo;
        }
    }
}
