/*
 * An exception that carries a string Code and an optional ExtraInfo next to its message.
 * ExceptionManager turns it into "Code - Message" and logs it only when ExtraInfo is not blank.
 */
using System;
using System.Diagnostics;

namespace IxreNex.XmlDownload.PlatformCFDI.Utils
{
    public class CustomException : Exception
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string code;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string extraInfo;

        public string Code
        {
          get
          {
            return this.code;
          }
          set
          {
            this.code = value;
          }
        }

        public string ExtraInfo
        {
          get
          {
            return this.extraInfo;
          }
          set
          {
            this.extraInfo = value;
          }
        }

        /// <summary>
        /// ExtraInfo stays null with this overload, so ExceptionManager never logs exceptions
        /// created this way.
        /// </summary>
        public CustomException(string code, string message)
          : base(message)
        {
          this.Code = code;
        }

        public CustomException(string code, string message, string extraInfo)
          : base(message)
        {
          this.Code = code;
          this.ExtraInfo = extraInfo;
        }
    }
}
