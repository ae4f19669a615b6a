/*
 * Exception that carries an integer Code and a text Msj; the message goes only into Msj, not into
 * the base Exception message.
 */
using System;

namespace IxreNex.Schemas
{
    public class CommonException: Exception
    {
        public virtual int Code { get; set; }

        public virtual string Msj { get; set; }

        public CommonException(int code, string message)
        {
            this.Code = code;
            this.Msj = message;
        }
    }
}
