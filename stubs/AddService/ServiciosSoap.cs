// Stand-in for the SOAP services of the local SACI server that built code calls: security
// (Login), sessions (SetValueObSession) and DigitalStorage (the list of company storages and the
// responsible users of a company's documents), with the contracts' names and messages. Written on
// the listener by hand: Mono's WCF service host hangs on some of these operations.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml.Linq;
using SaciEntities.Sessions;
using SaciEntities.Sessions.Etc;

namespace AddService
{
    /// <summary>
    /// Las sesiones viven mientras corre el servicio; cada Login da un guid nuevo.
    /// </summary>
    public class ServiciosSoap
    {
        private static readonly XNamespace Tempuri = "http://tempuri.org/";
        private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private readonly Almacen _almacen;
        private readonly ConcurrentDictionary<string, ObSession> _sesiones = new ConcurrentDictionary<string, ObSession>();

        public ServiciosSoap(Almacen almacen)
        {
            _almacen = almacen;
        }

        public Session Login(Session session)
        {
            session.guid = Guid.NewGuid().ToString();
            _sesiones[session.guid] = new ObSession { Guid = session.guid, User = session.user?.name };
            return session;
        }

        public void SetValueObSession(Session session, string name, ObSession value)
        {
            Sesion(session.guid);
            _sesiones[session.guid] = value;
        }

        /// <summary>Los almacenes de las empresas: guidIndex, aliasIndex y RFC de cada una.</summary>
        public XElement[] GetListStorageInfo(string guidSession)
        {
            Sesion(guidSession);
            return _almacen.Empresas()
                .Select(e => new XElement(Tempuri + "StorageBasicInfo",
                    new XElement(Tempuri + "guidIndex", e.DSLID.ToString()),
                    new XElement(Tempuri + "aliasIndex", e.RazonSocial),
                    new XElement(Tempuri + "RFC", e.RFC)))
                .ToArray();
        }

        /// <summary>Los responsables que los metadatos de los documentos de la empresa de la sesión nombran.</summary>
        public XElement[] GetUsuariosResponsables(string guidSession, int limite)
        {
            var empresa = _almacen.Empresa(Sesion(guidSession).ControlTagSaci?.GuidDSL ?? "");
            if (empresa == null)
                throw new FaultException("La sesión no tiene una empresa del ADD.");
            return _almacen.ValoresMetadato(empresa.Id, "UserResponsibleApp").Take(limite).Select(v => new XElement(Tempuri + "string", v)).ToArray();
        }

        /// <summary>
        /// Una llamada SOAP 1.1 (espacio http://tempuri.org/; los datos de sesión por data contract,
        /// los de DigitalStorage en formato XmlSerializer): el sobre de la respuesta, o una falta.
        /// </summary>
        public string Atender(string peticion)
        {
            var operacion = XDocument.Parse(peticion).Descendants().First(e => e.Name.LocalName == "Body").Elements().First();
            string Parametro(string nombre) => operacion.Elements().FirstOrDefault(e => e.Name.LocalName == nombre)?.Value;
            T Objeto<T>(string nombre) => (T)new DataContractSerializer(typeof(T), nombre, Tempuri.NamespaceName)
                .ReadObject(operacion.Elements().First(e => e.Name.LocalName == nombre).CreateReader());
            object[] resultado;
            switch (operacion.Name.LocalName)
            {
                case "Login":
                    resultado = new object[] { Resultado("LoginResult", Login(Objeto<Session>("session"))) };
                    break;
                case "SetValueObSession":
                    SetValueObSession(Objeto<Session>("session"), Parametro("name"), Objeto<ObSession>("value"));
                    resultado = new object[0];
                    break;
                case "GetListStorageInfo":
                case "GetListStorageInfoCached":
                    resultado = GetListStorageInfo(Parametro("guidSession"));
                    break;
                case "GetUsuariosResponsables":
                    resultado = GetUsuariosResponsables(Parametro("guidSession"), int.Parse(Parametro("limite")));
                    break;
                default:
                    throw new FaultException("Operación no disponible: " + operacion.Name.LocalName);
            }
            string nombreOp = operacion.Name.LocalName;
            if (nombreOp == "Login" || nombreOp == "SetValueObSession")
                return Sobre(new XElement(Tempuri + nombreOp + "Response", resultado));
            return Sobre(new XElement(Tempuri + nombreOp + "Response", new XElement(Tempuri + nombreOp + "Result", resultado)));
        }

        private static XElement Resultado<T>(string nombre, T valor)
        {
            var documento = new XDocument();
            using (var writer = documento.CreateWriter())
                new DataContractSerializer(typeof(T), nombre, Tempuri.NamespaceName).WriteObject(writer, valor);
            return documento.Root;
        }

        public static string Falta(string mensaje)
        {
            return Sobre(new XElement(Soap + "Fault", new XElement("faultcode", "s:Client"), new XElement("faultstring", mensaje)));
        }

        private static string Sobre(XElement cuerpo)
        {
            return new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "s", Soap.NamespaceName), new XElement(Soap + "Body", cuerpo)).ToString(SaveOptions.DisableFormatting);
        }

        private ObSession Sesion(string guid)
        {
            if (guid == null || !_sesiones.TryGetValue(guid, out var sesion))
                throw new FaultException("Sesión no válida: " + guid);
            return sesion;
        }
    }
}
