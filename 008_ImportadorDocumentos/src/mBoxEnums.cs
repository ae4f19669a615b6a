/*
 * Enums naming message box layouts by option count, and which option was chosen.
 */
namespace Importador_Documentos
{
    public enum mBoxType
    {
        OneOption,
        TwoOptions,
        ThreeOptions
    }

    public enum mBoxResults
    {
        Op1,
        Op2,
        Op3
    }
}
