using System.Net;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace IxreNex.ADD.Client
{
    /// <summary>
    /// Última versión de un esquema del ADD (CFD o RET).
    /// </summary>
    public class getSchemaLastVersion
    {
        public string type { get; set; }
        public string schemaVersion { get; set; }
    }

    /// <summary>
    /// Operaciones de datos del ADD ({SaciUri}/addapi/): la lista de las últimas versiones de
    /// esquema.
    /// </summary>
    public class AddDataOperations
    {
        private readonly string _baseUrl;

        public AddDataOperations(string saciUri)
        {
            _baseUrl = saciUri.TrimEnd('/') + "/addapi/";
        }

        public async Task<getSchemaLastVersion[]> listSchemaLastVersionAsync()
        {
            using (var client = new WebClient())
            {
                client.Encoding = System.Text.Encoding.UTF8;
                var json = await client.DownloadStringTaskAsync(_baseUrl + "esquema/ultimaversion");
                return JsonConvert.DeserializeObject<getSchemaLastVersion[]>(json);
            }
        }
    }
}
