using IxreNex.Models;

namespace IxreNex.Models
{
    /// <summary>
    /// Members are implicitly numbered 0 to 2, so reordering them changes any stored numeric value.
    /// </summary>
    public enum PathType
    {
        /// <summary>
        /// Ruta Local
        /// </summary>
        Local,
        /// <summary>
        /// ruta Unc
        /// </summary>
        UNC,
        /// <summary>
        /// ruta de unidad de red mapeada
        /// </summary>
        NetworkDrive
    }
}
