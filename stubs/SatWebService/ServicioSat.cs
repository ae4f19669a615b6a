// Stand-in for SAT's bulk-download web services (authentication, download request, verification
// and package download), which can't be had here. Written from what the program's SOAP requests
// send and what their readers take from the answers: it checks the signature of every request
// against the certificate it carries, hands out a token for five minutes, accepts a request for the
// CFDI or metadata of an RFC (issued or received, dates, status) and gives it an id, answers its
// verification with its state and, once finished, its packages, and serves each package as a
// base64 zip built from the CFDI files of a folder. A request that matches nothing is rejected with
// "no data" at verification. It listens with HttpListener at the addresses given (the program's
// settings SatUrlAutenticacion, SatUrlSolicitud, SatUrlVerificarSolicitud, SatUrlDescargarSolicitud).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Xml;

namespace SatWebService
{
    public sealed class ServicioSat : IDisposable
    {
        /// <summary>The program's settings that name the four services' addresses.</summary>
        public static readonly string[] ClavesDirecciones = { "SatUrlAutenticacion", "SatUrlSolicitud", "SatUrlVerificarSolicitud", "SatUrlDescargarSolicitud" };

        private const string NsAutenticacion = "http://DescargaMasivaTerceros.gob.mx";
        private const string NsDescarga = "http://DescargaMasivaTerceros.sat.gob.mx";

        // Status codes of the answers (the program reads them as its ECodigoMensajesSAT) and the
        // states of a request (its EEstadoSolicitudSAT).
        private const int Exito = 5000, UsuarioNoValido = 300, XmlMalFormado = 301, SelloMalFormado = 302,
            SelloNoCorresponde = 303, CertificadoInvalido = 305, TerceroNoAutorizado = 5001,
            InformacionNoEncontrada = 5004, PaqueteNoExiste = 5007;
        private const int EnProceso = 2, Terminada = 3, Rechazada = 5;

        private readonly HttpListener listener = new HttpListener();
        private readonly string carpeta;
        private readonly object candado = new object();
        private readonly Dictionary<string, Sesion> tokens = new Dictionary<string, Sesion>();
        private readonly Dictionary<string, Solicitud> solicitudes = new Dictionary<string, Solicitud>();
        private readonly Dictionary<string, byte[]> paquetes = new Dictionary<string, byte[]>();

        /// <summary>Verifications answered "in process" before a request is finished.</summary>
        public int VerificacionesEnProceso { get; set; } = 1;

        /// <summary>CFDI files per package.</summary>
        public int CfdisPorPaquete { get; set; } = 200;

        public ServicioSat(IEnumerable<string> direcciones, string carpetaCfdi)
        {
            carpeta = carpetaCfdi;
            // Only scheme, host and port go into the prefixes, so any path on them is served and
            // the operation is picked from the Body's first element, not by the address as with
            // SAT's four separate services.
            foreach (var prefijo in direcciones.Select(d => new Uri(d)).Select(u => u.Scheme + "://" + u.Host + ":" + u.Port + "/").Distinct())
            {
                listener.Prefixes.Add(prefijo);
            }
        }

        /// <summary>The requests accepted so far, by id.</summary>
        public IReadOnlyDictionary<string, Solicitud> Solicitudes
        {
            get { lock (candado) return new Dictionary<string, Solicitud>(solicitudes); }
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
            string respuesta;
            int estatusHttp = 200;
            try
            {
                string cuerpo;
                using (var lector = new StreamReader(contexto.Request.InputStream, Encoding.UTF8))
                {
                    cuerpo = lector.ReadToEnd();
                }
                var doc = new XmlDocument { PreserveWhitespace = true };
                doc.LoadXml(cuerpo);
                var body = doc.GetElementsByTagName("Body", "http://schemas.xmlsoap.org/soap/envelope/")[0];
                var operacion = body?.ChildNodes.OfType<XmlElement>().FirstOrDefault();
                string autorizacion = contexto.Request.Headers["Authorization"];
                switch (operacion?.LocalName)
                {
                    case "Autentica":
                        respuesta = Autenticar(cuerpo, doc, out estatusHttp);
                        break;
                    case "SolicitaDescargaEmitidos":
                    case "SolicitaDescargaRecibidos":
                        respuesta = Solicitar(cuerpo, doc, operacion, autorizacion);
                        break;
                    case "VerificaSolicitudDescarga":
                        respuesta = Verificar(cuerpo, doc, operacion, autorizacion);
                        break;
                    case "PeticionDescargaMasivaTercerosEntrada":
                        respuesta = Descargar(cuerpo, doc, operacion, autorizacion);
                        break;
                    default:
                        estatusHttp = 500;
                        respuesta = Falla("Operación desconocida.");
                        break;
                }
            }
            catch (XmlException)
            {
                estatusHttp = 500;
                respuesta = Falla("XML mal formado.");
            }

            var bytes = Encoding.UTF8.GetBytes(respuesta);
            contexto.Response.StatusCode = estatusHttp;
            contexto.Response.ContentType = "text/xml; charset=utf-8";
            contexto.Response.ContentLength64 = bytes.Length;
            contexto.Response.OutputStream.Write(bytes, 0, bytes.Length);
            contexto.Response.Close();
        }

        private string Autenticar(string cuerpo, XmlDocument doc, out int estatusHttp)
        {
            estatusHttp = 500;
            var firma = FirmaSoap.Verificar(cuerpo, doc);
            if (!firma.Valida)
                return Falla(firma.Motivo);
            if (!firma.Certificado.IsValidNow)
                return Falla("El certificado no está vigente.");
            var timestamp = doc.SelectSingleNode("//*[local-name()='Timestamp']") as XmlElement;
            DateTime expira;
            if (timestamp == null || !DateTime.TryParse(timestamp.GetAttribute("Expires"), CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out expira) || expira < DateTime.UtcNow)
                return Falla("La petición de autenticación expiró o no trae vigencia.");

            string token = Guid.NewGuid().ToString("N");
            lock (candado)
            {
                tokens[token] = new Sesion { Rfc = firma.Rfc, Expira = DateTime.UtcNow.AddMinutes(5) };
            }
            estatusHttp = 200;
            return Sobre(null, "<AutenticaResponse xmlns=\"" + NsAutenticacion + "\"><AutenticaResult>" + token + "</AutenticaResult></AutenticaResponse>");
        }

        private string Solicitar(string cuerpo, XmlDocument doc, XmlElement operacion, string autorizacion)
        {
            string resultado = operacion.LocalName + "Result";
            var solicitud = operacion.SelectSingleNode("*[local-name()='solicitud']") as XmlElement;
            if (solicitud == null)
                return RespuestaSolicitud(resultado, null, XmlMalFormado, "Falta la solicitud.");

            string mensaje;
            int codigo = Autorizar(cuerpo, doc, autorizacion, solicitud.GetAttribute("RfcSolicitante"), out mensaje);
            if (codigo != Exito)
                return RespuestaSolicitud(resultado, null, codigo, mensaje);

            bool emitidos = operacion.LocalName == "SolicitaDescargaEmitidos";
            string rfc = solicitud.GetAttribute(emitidos ? "RfcEmisor" : "RfcReceptor");
            DateTime inicial, final;
            if (!DateTime.TryParse(solicitud.GetAttribute("FechaInicial"), CultureInfo.InvariantCulture, DateTimeStyles.None, out inicial)
                || !DateTime.TryParse(solicitud.GetAttribute("FechaFinal"), CultureInfo.InvariantCulture, DateTimeStyles.None, out final)
                || string.IsNullOrEmpty(rfc))
                return RespuestaSolicitud(resultado, null, XmlMalFormado, "Faltan el RFC o las fechas de la solicitud.");
            if (!string.Equals(rfc, solicitud.GetAttribute("RfcSolicitante"), StringComparison.OrdinalIgnoreCase))
                return RespuestaSolicitud(resultado, null, TerceroNoAutorizado, "El solicitante no puede pedir los CFDI de otro RFC.");

            var nueva = new Solicitud
            {
                Id = Guid.NewGuid().ToString().ToUpperInvariant(),
                Rfc = rfc,
                Emitidos = emitidos,
                FechaInicial = inicial,
                FechaFinal = final,
                Tipo = solicitud.GetAttribute("TipoSolicitud"),
                Estado = solicitud.GetAttribute("EstadoComprobante"),
            };
            nueva.Comprobantes = CarpetaCfdi.Buscar(carpeta, rfc, emitidos, inicial, final, nueva.Estado);
            lock (candado)
            {
                solicitudes[nueva.Id] = nueva;
            }
            return RespuestaSolicitud(resultado, nueva.Id, Exito, "Solicitud Aceptada");
        }

        private string Verificar(string cuerpo, XmlDocument doc, XmlElement operacion, string autorizacion)
        {
            var elemento = operacion.SelectSingleNode("*[local-name()='solicitud']") as XmlElement;
            if (elemento == null)
                return RespuestaVerificacion(XmlMalFormado, "Falta la solicitud.", 0, 0, 0, null);
            string mensaje;
            int codigo = Autorizar(cuerpo, doc, autorizacion, elemento.GetAttribute("RfcSolicitante"), out mensaje);
            if (codigo != Exito)
                return RespuestaVerificacion(codigo, mensaje, 0, 0, 0, null);

            Solicitud solicitud;
            lock (candado)
            {
                if (!solicitudes.TryGetValue(elemento.GetAttribute("IdSolicitud"), out solicitud)
                    || !string.Equals(solicitud.Rfc, elemento.GetAttribute("RfcSolicitante"), StringComparison.OrdinalIgnoreCase))
                    return RespuestaVerificacion(InformacionNoEncontrada, "No existe la solicitud.", 0, 0, 0, null);

                solicitud.Verificaciones++;
                // Here the state depends only on how many verifications have come, not on time,
                // unlike SAT's service, where a request stays in process until its packages are
                // ready.
                if (solicitud.Verificaciones <= VerificacionesEnProceso)
                    return RespuestaVerificacion(Exito, "Solicitud Aceptada", EnProceso, Exito, 0, null);
                if (solicitud.Comprobantes.Count == 0)
                    return RespuestaVerificacion(Exito, "No se encontró la información", Rechazada, InformacionNoEncontrada, 0, null);

                if (solicitud.Paquetes == null)
                {
                    solicitud.Paquetes = new List<string>();
                    bool metadata = string.Equals(solicitud.Tipo, "Metadata", StringComparison.OrdinalIgnoreCase);
                    var grupos = metadata
                        ? new List<List<Comprobante>> { solicitud.Comprobantes }
                        : solicitud.Comprobantes.Select((c, i) => new { c, i }).GroupBy(x => x.i / Math.Max(CfdisPorPaquete, 1)).Select(g => g.Select(x => x.c).ToList()).ToList();
                    foreach (var grupo in grupos)
                    {
                        string id = solicitud.Id + "_" + (solicitud.Paquetes.Count + 1).ToString("00");
                        paquetes[id] = metadata ? CarpetaCfdi.ZipMetadata(id, grupo) : CarpetaCfdi.ZipCfdi(grupo);
                        solicitud.Paquetes.Add(id);
                    }
                }
                return RespuestaVerificacion(Exito, "Solicitud Aceptada", Terminada, Exito, solicitud.Comprobantes.Count, solicitud.Paquetes);
            }
        }

        private string Descargar(string cuerpo, XmlDocument doc, XmlElement operacion, string autorizacion)
        {
            var peticion = operacion.SelectSingleNode("*[local-name()='peticionDescarga']") as XmlElement;
            if (peticion == null)
                return RespuestaDescarga(XmlMalFormado, "Falta la petición de descarga.", null);
            string mensaje;
            int codigo = Autorizar(cuerpo, doc, autorizacion, peticion.GetAttribute("RfcSolicitante"), out mensaje);
            if (codigo != Exito)
                return RespuestaDescarga(codigo, mensaje, null);

            string id = peticion.GetAttribute("IdPaquete");
            lock (candado)
            {
                byte[] paquete;
                Solicitud solicitud;
                int separador = id.LastIndexOf('_');
                if (separador < 0 || !paquetes.TryGetValue(id, out paquete)
                    || !solicitudes.TryGetValue(id.Substring(0, separador), out solicitud)
                    || !string.Equals(solicitud.Rfc, peticion.GetAttribute("RfcSolicitante"), StringComparison.OrdinalIgnoreCase))
                    return RespuestaDescarga(PaqueteNoExiste, "No existe el paquete solicitado.", null);
                return RespuestaDescarga(Exito, "Solicitud Aceptada", Convert.ToBase64String(paquete));
            }
        }

        /// <summary>
        /// The checks every request after authentication passes: its signature, its certificate,
        /// its token (the WRAP Authorization header) and that it asks for its signer's own RFC.
        /// </summary>
        private int Autorizar(string cuerpo, XmlDocument doc, string autorizacion, string rfcSolicitante, out string mensaje)
        {
            var firma = FirmaSoap.Verificar(cuerpo, doc);
            mensaje = firma.Motivo;
            if (!firma.Valida)
                return firma.NoCorresponde ? SelloNoCorresponde : SelloMalFormado;
            if (!firma.Certificado.IsValidNow)
            {
                mensaje = "El certificado no está vigente.";
                return CertificadoInvalido;
            }

            var token = Regex.Match(autorizacion ?? string.Empty, "access_token=\"([^\"]*)\"");
            Sesion sesion;
            lock (candado)
            {
                if (!token.Success || !tokens.TryGetValue(token.Groups[1].Value, out sesion) || sesion.Expira < DateTime.UtcNow)
                {
                    mensaje = "Token no válido o vencido.";
                    return UsuarioNoValido;
                }
            }
            if (!string.Equals(sesion.Rfc, firma.Rfc, StringComparison.OrdinalIgnoreCase)
                || !string.Equals(firma.Rfc, rfcSolicitante, StringComparison.OrdinalIgnoreCase))
            {
                mensaje = "El RFC solicitante no es el del certificado.";
                return TerceroNoAutorizado;
            }
            mensaje = null;
            return Exito;
        }

        private static string RespuestaSolicitud(string resultado, string id, int codigo, string mensaje)
        {
            return Sobre(null, "<SolicitaDescargaResponse xmlns=\"" + NsDescarga + "\"><" + resultado +
                (id == null ? "" : " IdSolicitud=\"" + id + "\"") + " CodEstatus=\"" + codigo + "\" Mensaje=\"" + SecurityElement.Escape(mensaje) + "\"/></SolicitaDescargaResponse>");
        }

        private static string RespuestaVerificacion(int codigo, string mensaje, int estado, int codigoEstado, int numeroCfdis, IEnumerable<string> ids)
        {
            var paquetes = string.Concat((ids ?? Enumerable.Empty<string>()).Select(i => "<IdsPaquetes>" + i + "</IdsPaquetes>"));
            return Sobre(null, "<VerificaSolicitudDescargaResponse xmlns=\"" + NsDescarga + "\"><VerificaSolicitudDescargaResult CodEstatus=\"" + codigo +
                "\" EstadoSolicitud=\"" + estado + "\" CodigoEstadoSolicitud=\"" + codigoEstado + "\" NumeroCFDIs=\"" + numeroCfdis +
                "\" Mensaje=\"" + SecurityElement.Escape(mensaje) + "\">" + paquetes + "</VerificaSolicitudDescargaResult></VerificaSolicitudDescargaResponse>");
        }

        private static string RespuestaDescarga(int codigo, string mensaje, string paquete)
        {
            return Sobre("<h:respuesta xmlns:h=\"" + NsDescarga + "\" CodEstatus=\"" + codigo + "\" Mensaje=\"" + SecurityElement.Escape(mensaje) + "\"/>",
                "<RespuestaDescargaMasivaTercerosSalida xmlns=\"" + NsDescarga + "\">" + (paquete == null ? "" : "<Paquete>" + paquete + "</Paquete>") + "</RespuestaDescargaMasivaTercerosSalida>");
        }

        private static string Falla(string motivo)
        {
            return Sobre(null, "<s:Fault><faultcode>s:Client</faultcode><faultstring>" + SecurityElement.Escape(motivo) + "</faultstring></s:Fault>");
        }

        private static string Sobre(string encabezado, string cuerpo)
        {
            return "<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\">" + (encabezado == null ? "" : "<s:Header>" + encabezado + "</s:Header>") +
                "<s:Body>" + cuerpo + "</s:Body></s:Envelope>";
        }

        private sealed class Sesion
        {
            public string Rfc;
            public DateTime Expira;
        }
    }

    /// <summary>A download request as the service took it.</summary>
    public sealed class Solicitud
    {
        public string Id;
        public string Rfc;
        public bool Emitidos;
        public DateTime FechaInicial;
        public DateTime FechaFinal;
        /// <summary>TipoSolicitud as sent: "CFDI" or "Metadata".</summary>
        public string Tipo;
        /// <summary>EstadoComprobante as sent.</summary>
        public string Estado;
        public List<Comprobante> Comprobantes;
        public int Verificaciones;
        public List<string> Paquetes;
    }
}
