using System.Threading.Tasks;

namespace IxreNex.ADD.Client
{
    /// <summary>
    /// Consultas de datos del ADD ({SaciUri}/storageRestServices/addapi/).
    /// </summary>
    public class AddDataOperations
    {
        private readonly storageRestServices _rest;

        public AddDataOperations(string saciUri)
        {
            _rest = new storageRestServices(saciUri.TrimEnd('/') + "/storageRestServices");
        }

        /// <summary>
        /// La última versión de esquema de cada tipo de documento (CFD, RET) que tiene el ADD.
        /// </summary>
        public Task<getSchemaLastVersion[]> listSchemaLastVersionAsync()
        {
            return Task.Run(() => _rest.Enviar<getSchemaLastVersion[]>("GET", "schemas/lastversion", null));
        }
    }

    /// <summary>
    /// Versión de esquema de un tipo de documento; nombres en minúscula como los envía el servicio.
    /// </summary>
    public class getSchemaLastVersion
    {
        public string type { get; set; }
        public string schemaVersion { get; set; }
    }
}
