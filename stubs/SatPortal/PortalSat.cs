// Stand-in for SAT's invoice portal, which can't be had here. Written from what the program's
// Playwright scraper (018 SyvaTec.Web.SATScrapService) selects, fills and reads: the FIEL login
// (#buttonFiel, #fileCertificate, #filePrivateKey, #rfc that the page fills from the certificate,
// #privateKeyPassword, #submit, #divError), the start page reached on success (the settings'
// UrlBase, with the [title='Facturas Emitidas'] link), the searches of issued invoices by date and
// time and of received invoices by day (the ctl00_MainContent_* fields, #DdlAnio), both also by
// folio fiscal (as 029's SatPortalNavigator asks over HTTP with the session's cookies), the result table
// (div#ctl00_MainContent_PnlResultados, at most 500 rows, its pager) and the CFDI download of each
// row (a[name='BtnDescarga']). The CFDI are the XML files of a folder (CarpetaCfdi); the session is
// a cookie given when the FIEL checks (password opens the key, key matches the certificate, the
// certificate is in force and is the RFC's).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Security.Certificates;
using Org.BouncyCastle.X509;
using SatWebService;

namespace SatPortal
{
    public sealed class PortalSat : IDisposable
    {
        /// <summary>The setting that gives the portal's address.</summary>
        public const string ClaveDireccion = "SatPlaywrightConf.UrlBase";

        /// <summary>Rows a search shows at most.</summary>
        public const int LimiteRegistros = 500;

        private const string RutaLogin = "/nidp/app/login?id=SATx509Custom";
        private const string Cookie = "SatSesion";

        private readonly HttpListener listener = new HttpListener();
        private readonly string carpeta;
        private readonly ConcurrentDictionary<string, string> sesiones = new ConcurrentDictionary<string, string>();
        private readonly ConcurrentDictionary<string, Comprobante> porUuid = new ConcurrentDictionary<string, Comprobante>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Searches answered so far (start, end, issued or not, rows found), in order.</summary>
        public ConcurrentQueue<string> Busquedas { get; } = new ConcurrentQueue<string>();

        public PortalSat(string direccion, string carpetaCfdi)
        {
            listener.Prefixes.Add(direccion.EndsWith("/") ? direccion : direccion + "/");
            carpeta = carpetaCfdi;
        }

        public void Start()
        {
            listener.Start();
            Task.Run(Escuchar);
        }

        public void Dispose()
        {
            listener.Close();
        }

        private async Task Escuchar()
        {
            while (listener.IsListening)
            {
                HttpListenerContext contexto;
                try
                {
                    contexto = await listener.GetContextAsync().ConfigureAwait(false);
                }
                catch (Exception)
                {
                    return;
                }
                var _ = Task.Run(() => Atender(contexto));
            }
        }

        private void Atender(HttpListenerContext contexto)
        {
            var peticion = contexto.Request;
            var respuesta = contexto.Response;
            try
            {
                string ruta = peticion.Url.AbsolutePath.ToLowerInvariant();
                var forma = peticion.HttpMethod == "POST" ? LeerForma(peticion) : new System.Collections.Specialized.NameValueCollection();
                string rfc = null;
                var cookie = peticion.Cookies[Cookie];
                if (cookie != null)
                    sesiones.TryGetValue(cookie.Value, out rfc);

                if (ruta == "/nidp/app/login")
                {
                    if (peticion.HttpMethod != "POST")
                    {
                        Html(respuesta, Paginas.Login(null));
                        return;
                    }
                    string error = RevisarFiel(forma["rfc"], forma["certificado"], forma["llave"], forma["contrasena"]);
                    if (error != null)
                    {
                        Html(respuesta, Paginas.Login(error));
                        return;
                    }
                    string token = Guid.NewGuid().ToString("N");
                    sesiones[token] = forma["rfc"].Trim().ToUpperInvariant();
                    respuesta.Headers.Add("Set-Cookie", Cookie + "=" + token + "; Path=/");
                    Redirigir(respuesta, "/");
                    return;
                }

                if (rfc == null)
                {
                    Redirigir(respuesta, RutaLogin);
                    return;
                }

                switch (ruta)
                {
                    case "/":
                        Html(respuesta, Paginas.Inicio(rfc));
                        break;
                    case "/consultaemisor.aspx":
                        Html(respuesta, Paginas.Emitidos(forma, peticion.HttpMethod == "POST" ? BuscarEmitidos(rfc, forma) : null));
                        break;
                    case "/consultareceptor.aspx":
                        Html(respuesta, Paginas.Recibidos(forma, peticion.HttpMethod == "POST" ? BuscarRecibidos(rfc, forma) : null));
                        break;
                    case "/recuperacfdi.aspx":
                        EnviarCfdi(respuesta, rfc, peticion.QueryString["Datos"]);
                        break;
                    default:
                        respuesta.StatusCode = 404;
                        Html(respuesta, "<html><body>No se encontró la página.</body></html>");
                        break;
                }
            }
            catch (Exception ex)
            {
                respuesta.StatusCode = 500;
                Html(respuesta, "<html><body>" + HttpUtility.HtmlEncode(ex.Message) + "</body></html>");
            }
        }

        /// <summary>
        /// Why the FIEL doesn't open a session (null when it does): the key must open with the
        /// password and match the certificate, which must be in force and name the RFC.
        /// </summary>
        private static string RevisarFiel(string rfc, string certificado, string llave, string contrasena)
        {
            if (string.IsNullOrEmpty(rfc) || string.IsNullOrEmpty(certificado) || string.IsNullOrEmpty(llave))
                return "Capture el certificado, la clave privada y la contraseña.";
            X509Certificate cert;
            try
            {
                cert = new X509CertificateParser().ReadCertificate(Convert.FromBase64String(certificado));
            }
            catch (Exception)
            {
                return "El certificado no es válido.";
            }
            RsaKeyParameters privada;
            try
            {
                privada = PrivateKeyFactory.DecryptKey((contrasena ?? string.Empty).ToCharArray(), Convert.FromBase64String(llave)) as RsaKeyParameters;
            }
            catch (Exception)
            {
                return "La contraseña de la clave privada es incorrecta.";
            }
            var publica = cert.GetPublicKey() as RsaKeyParameters;
            if (privada == null || publica == null || !privada.Modulus.Equals(publica.Modulus))
                return "La clave privada no corresponde al certificado.";
            try
            {
                cert.CheckValidity(DateTime.UtcNow);
            }
            catch (CertificateExpiredException)
            {
                return "El certificado ha expirado.";
            }
            catch (CertificateNotYetValidException)
            {
                return "El certificado aún no está vigente.";
            }
            // The FIEL is checked only by its own key, dates and subject identifier; its issuer
            // and revocation status are not checked, so any self-made certificate that names the
            // RFC opens a session here, unlike SAT's portal, which takes only a FIEL that SAT
            // issued and has not revoked.
            var identificador = cert.SubjectDN.GetValueList(X509Name.UniqueIdentifier);
            string rfcCertificado = identificador.Count > 0 ? identificador[0].ToString().Split('/')[0].Trim() : string.Empty;
            if (!string.Equals(rfcCertificado, rfc.Trim(), StringComparison.OrdinalIgnoreCase))
                return "El RFC no corresponde al certificado.";
            return null;
        }

        private List<Comprobante> BuscarEmitidos(string rfc, System.Collections.Specialized.NameValueCollection forma)
        {
            if (forma["TipoBusqueda"] == "folio")
                return BuscarFolio(rfc, true, forma);
            var inicial = DateTime.ParseExact(forma["FechaInicial"], "dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture);
            var final = DateTime.ParseExact(forma["FechaFinal"], "dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture);
            var encontrados = CarpetaCfdi.Buscar(carpeta, rfc, true, inicial, final, Estado(forma["Estado"]));
            Busquedas.Enqueue($"emitidos {inicial:yyyy-MM-dd HH:mm:ss} {final:yyyy-MM-dd HH:mm:ss} {encontrados.Count}");
            return encontrados;
        }

        private List<Comprobante> BuscarRecibidos(string rfc, System.Collections.Specialized.NameValueCollection forma)
        {
            if (forma["TipoBusqueda"] == "folio")
                return BuscarFolio(rfc, false, forma);
            var dia = new DateTime(int.Parse(forma["Anio"]), int.Parse(forma["Mes"]), int.Parse(forma["Dia"]));
            var encontrados = CarpetaCfdi.Buscar(carpeta, rfc, false, dia, dia.AddDays(1).AddSeconds(-1), Estado(forma["Estado"]));
            string uuid = (forma["Uuid"] ?? string.Empty).Trim();
            if (uuid.Length > 0)
                encontrados = encontrados.Where(c => string.Equals(c.Uuid, uuid, StringComparison.OrdinalIgnoreCase)).ToList();
            Busquedas.Enqueue($"recibidos {dia:yyyy-MM-dd} {encontrados.Count}");
            return encontrados;
        }

        /// <summary>The search by folio fiscal (UUID), over every date.</summary>
        private List<Comprobante> BuscarFolio(string rfc, bool emitidos, System.Collections.Specialized.NameValueCollection forma)
        {
            string uuid = (forma["Uuid"] ?? string.Empty).Trim();
            var encontrados = CarpetaCfdi.Buscar(carpeta, rfc, emitidos, DateTime.MinValue, DateTime.MaxValue, Estado(forma["Estado"]))
                .Where(c => string.Equals(c.Uuid, uuid, StringComparison.OrdinalIgnoreCase)).ToList();
            Busquedas.Enqueue($"{(emitidos ? "emitidos" : "recibidos")} folio {uuid} {encontrados.Count}");
            return encontrados;
        }

        private static string Estado(string valor)
        {
            return valor == "0" ? "Cancelado" : valor == "1" ? "Vigente" : "Todos";
        }

        /// <summary>The CFDI of the UUID, when the session's RFC issued or received it.</summary>
        private void EnviarCfdi(HttpListenerResponse respuesta, string rfc, string uuid)
        {
            Comprobante comprobante;
            if (!porUuid.TryGetValue(rfc + "|" + uuid, out comprobante))
            {
                // The folder is read again when a UUID is not known yet (files written later).
                foreach (var c in CarpetaCfdi.Buscar(carpeta, rfc, true, DateTime.MinValue, DateTime.MaxValue, "Todos")
                    .Concat(CarpetaCfdi.Buscar(carpeta, rfc, false, DateTime.MinValue, DateTime.MaxValue, "Todos")))
                {
                    porUuid[rfc + "|" + c.Uuid] = c;
                }
                porUuid.TryGetValue(rfc + "|" + uuid, out comprobante);
            }
            if (comprobante == null)
            {
                respuesta.StatusCode = 404;
                Html(respuesta, "<html><body>El CFDI que ha consultado no existe.</body></html>");
                return;
            }
            byte[] contenido = File.ReadAllBytes(comprobante.Archivo);
            respuesta.ContentType = "text/xml";
            respuesta.AddHeader("Content-Disposition", "attachment; filename=" + comprobante.Uuid + ".xml");
            respuesta.ContentLength64 = contenido.Length;
            respuesta.OutputStream.Write(contenido, 0, contenido.Length);
            respuesta.Close();
        }

        private static System.Collections.Specialized.NameValueCollection LeerForma(HttpListenerRequest peticion)
        {
            using (var lector = new StreamReader(peticion.InputStream, Encoding.UTF8))
            {
                return HttpUtility.ParseQueryString(lector.ReadToEnd(), Encoding.UTF8);
            }
        }

        private static void Redirigir(HttpListenerResponse respuesta, string destino)
        {
            respuesta.StatusCode = 302;
            respuesta.RedirectLocation = destino;
            respuesta.Close();
        }

        private static void Html(HttpListenerResponse respuesta, string html)
        {
            byte[] contenido = Encoding.UTF8.GetBytes(html);
            respuesta.ContentType = "text/html; charset=utf-8";
            respuesta.ContentLength64 = contenido.Length;
            respuesta.OutputStream.Write(contenido, 0, contenido.Length);
            respuesta.Close();
        }
    }
}
