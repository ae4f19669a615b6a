using HtmlAgilityPack;
using IxreNex.Common.Logging;

namespace IxreNex.XmlDownload.Utilities
{
    /// <summary>
    /// Resultado de validación de contenido del portal SAT CFDI.
    /// </summary>
    public sealed class SatPageValidationResult
    {
        /// <summary>Tipo de error de validación.</summary>
        public SatPageError Error { get; }

        /// <summary>Descripción legible del error detectado.</summary>
        public string Message { get; }

        /// <summary>True si la validación superó todos los cheques.</summary>
        public bool IsValid => Error == SatPageError.None;

        /// <summary>
        /// Private constructor so results are built only through Ok and FromError, keeping IsValid
        /// tied to Error being None.
        /// </summary>
        private SatPageValidationResult(SatPageError error, string message)
        {
            Error = error;
            Message = message;
        }

        /// <summary>Crea un resultado válido.</summary>
        public static SatPageValidationResult Ok() => new SatPageValidationResult(SatPageError.None, null);

        /// <summary>Crea un resultado con error tipificado.</summary>
        public static SatPageValidationResult FromError(SatPageError error, string message)
            => new SatPageValidationResult(error, message);
    }
}
