namespace Importador_Documentos
{
    /// <summary>
    /// Valores de Globales.gTipoConversion: cómo se relacionan los folios digitales con los
    /// documentos de admSecudoc.
    /// </summary>
    static class Values_tipoConversion
    {
        internal const System.Int32 Secudoc = 0;   //Por el identificador del documento (ciddocaldi)
        internal const System.Int32 Carpeta = 1;   //Por serie, folio y fecha
    }
}
