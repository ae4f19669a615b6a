using System.Collections.Generic;
using System.Linq;

namespace IxreNex.XmlDownload.Domain.Services
{
    /// <summary>
    /// Llaves "zombie" de una cola: llaves activas en la cola que ningún componente trabaja y que
    /// ningún elemento encolado tiene.
    /// </summary>
    public static class QueueZombieDetector
    {
        public static IEnumerable<string> DetectarZombies(List<string> llavesEnCola, HashSet<string> llavesVivas, HashSet<string> keysConIds)
        {
            return (llavesEnCola ?? new List<string>())
                .Where(llave => !llavesVivas.Contains(llave) && !keysConIds.Contains(llave))
                .ToList();
        }
    }
}
