using System;

namespace ComponenteFiscal.Domain
{
    /// <summary>
    /// Error del componente con su número (por ejemplo 151 Signer desconocido, 156 error al sellar,
    /// 157 el KEY no corresponde con el CER).
    /// </summary>
    class InternalException : Exception
    {
        public int Code { get; private set; }

        public InternalException(string message, int code) : base(message)
        {
            Code = code;
        }

        public InternalException(Exception e, string message, int code) : base(message, e)
        {
            Code = code;
        }
    }
}
