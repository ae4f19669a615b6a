/*
 * Nothing is zero, the default value; Emitidos is 1 and Recibidos is 2.
 */
namespace IxreNex.Models.Platforma
{
    public enum RequestTypeEnum
    {
        Nothing,
        Emitidos,
        Recibidos
    }

}
