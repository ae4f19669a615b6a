/*
 * Defines two priority scales. Map between them by name, since URGENT is 3 in EDownloadPriority
 * and 0 in EPriority.
 */
namespace IxreNex.Models
{
    public enum EDownloadPriority
    {
        NONE = 0,
        HIGH = 1,
        LOW = 2,
        URGENT = 3
    }

    public enum EPriority
    {
        URGENT = 0,
        HIGH = 1,
        LOW = 2
    }
}
