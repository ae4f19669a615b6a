using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Xml;

namespace IxreNex.XmlDowload.SAT.WS
{
    /// <summary>
    /// Base de las peticiones SOAP a los WebServices de descarga masiva del SAT. Cada petición arma
    /// y firma su sobre en Generate (queda en xml), Send lo envía a la dirección del servicio con
    /// su acción SOAP y, después de autenticarse, el encabezado Authorization (WRAP), y GetResult
    /// lee la respuesta.
    /// </summary>
    internal abstract class SoapRequestBase<T>
    {
        /// <summary>
        /// One client for every request of the process, so connections are reused.
        /// </summary>
        private static readonly HttpClient httpClient = new HttpClient();

        private readonly string url;
        private readonly string action;

        /// <summary>
        /// The last envelope built by Generate; Send posts it as it is.
        /// </summary>
        protected string xml;

        protected SoapRequestBase(string url, string action)
        {
            this.url = url;
            this.action = action;
        }

        /// <summary>
        /// Posts the envelope and reads the answer, whatever its HTTP status: a refusal comes back as
        /// a SOAP answer too. The authorization is left out when null (authentication).
        /// </summary>
        public async Task<T> Send(string authorization)
        {
            using (var request = new HttpRequestMessage(HttpMethod.Post, url))
            {
                request.Content = new StringContent(xml, Encoding.UTF8, "text/xml");
                request.Headers.TryAddWithoutValidation("SOAPAction", action);
                if (!string.IsNullOrEmpty(authorization))
                {
                    request.Headers.TryAddWithoutValidation("Authorization", authorization);
                }

                using (var response = await httpClient.SendAsync(request).ConfigureAwait(false))
                {
                    var xmlDoc = new XmlDocument();
                    xmlDoc.LoadXml(await response.Content.ReadAsStringAsync().ConfigureAwait(false));
                    return GetResult(xmlDoc);
                }
            }
        }

        public abstract T GetResult(XmlDocument xmlDoc);
    }
}
