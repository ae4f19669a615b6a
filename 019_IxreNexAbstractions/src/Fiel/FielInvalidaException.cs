using System;

namespace IxreNex.Abstractions.Fiel
{
    /// <summary>
    /// FIEL ausente o inválida para la compañía y el canal indicados.
    /// </summary>
    public class FielInvalidaException : Exception
    {
        public Guid CompanyGuid { get; }
        public string Canal { get; }

        /// <summary>
        /// Carries the company and the channel so handlers can tell which signature failed without
        /// parsing the message.
        /// </summary>
        public FielInvalidaException(string message, Guid companyGuid, string canal)
            : base(message)
        {
            CompanyGuid = companyGuid;
            Canal = canal;
        }
    }
}
