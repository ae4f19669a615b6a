/*
 * Odd values mean emitted and even values mean received, for SAT, local and WS.
 */
namespace IxreNex.Models
{
    public enum EnumDocumentsType
    {
        EMITIDOS_SAT = 1,
        RECIBIDOS_SAT = 2,
        EMITIDOS_LOCAL = 3,
        RECIBIDOS_LOCAL = 4,
        EMITIDOS_WS = 5,
        RECIBIDOS_WS = 6
    }
}
