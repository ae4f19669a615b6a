using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.Serialization;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using SaciEntities.Sessions;
using SaciEntities.Sessions.Etc;

namespace IxreNex.Tests
{
    /// <summary>
    /// Answers, on the address of the tests' App.config, the two SACI calls with which the importer
    /// opens a session (Login and SetValueObSession), and records what it was given. The session's
    /// guid is a new one for each login. SOAP 1.1 on an HttpListener: Mono's WCF service host stalls
    /// on these calls now and then.
    /// </summary>
    internal sealed class SaciSesionesHost : IDisposable
    {
        private static readonly XNamespace Tempuri = "http://tempuri.org/";
        private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private readonly HttpListener listener = new HttpListener();

        public SaciSesionesHost()
        {
            // Port and path must match the SACI endpoint in the tests' App.config. HttpListener
            // needs the trailing slash.
            listener.Prefixes.Add("http://localhost:18092/saci/");
            listener.Start();
            // Started only after listener.Start, so GetContextAsync has a running listener.
            Task.Run(Escuchar);
        }

        public List<string> Llamadas { get; } = new List<string>();
        public Dictionary<string, ObSession> Valores { get; } = new Dictionary<string, ObSession>();

        private async Task Escuchar()
        {
            while (listener.IsListening)
            {
                HttpListenerContext contexto;
                try { contexto = await listener.GetContextAsync(); }
                catch (Exception) when (!listener.IsListening) { return; }
                string peticion;
                using (var reader = new StreamReader(contexto.Request.InputStream, Encoding.UTF8))
                    peticion = reader.ReadToEnd();
                byte[] datos = Encoding.UTF8.GetBytes(Atender(peticion));
                contexto.Response.ContentType = "text/xml; charset=utf-8";
                // The length is set before the body is written.
                contexto.Response.ContentLength64 = datos.Length;
                contexto.Response.OutputStream.Write(datos, 0, datos.Length);
                contexto.Response.Close();
            }
        }

        private string Atender(string peticion)
        {
            // The first child of Body is the operation element, and its local name picks the
            // answer.
            var operacion = XDocument.Parse(peticion).Descendants().First(e => e.Name.LocalName == "Body").Elements().First();
            // Parameters are read as DataContract objects named after their element in the tempuri
            // namespace.
            T Objeto<T>(string nombre) => (T)new DataContractSerializer(typeof(T), nombre, Tempuri.NamespaceName)
                .ReadObject(operacion.Elements().First(e => e.Name.LocalName == nombre).CreateReader());
            var respuesta = new XElement(Tempuri + operacion.Name.LocalName + "Response");
            // Both lists are written under one lock.
            lock (Llamadas)
            {
                if (operacion.Name.LocalName == "Login")
                {
                    var session = Objeto<Session>("session");
                    // A new guid for each Login. The client sends it back in SetValueObSession,
                    // which records it in the call and the key.
                    session.guid = Guid.NewGuid().ToString();
                    Llamadas.Add("Login " + session.user.name);
                    var resultado = new XDocument();
                    using (var writer = resultado.CreateWriter())
                        new DataContractSerializer(typeof(Session), "LoginResult", Tempuri.NamespaceName).WriteObject(writer, session);
                    respuesta.Add(resultado.Root);
                }
                else
                {
                    var session = Objeto<Session>("session");
                    string name = operacion.Elements().First(e => e.Name.LocalName == "name").Value;
                    Llamadas.Add("SetValueObSession " + session.guid + " " + name);
                    // Keyed by guid and name, so the same pair sent again overwrites its value.
                    Valores[session.guid + "/" + name] = Objeto<ObSession>("value");
                }
            }
            // A SOAP 1.1 envelope with prefix "s", written without formatting.
            return new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "s", Soap.NamespaceName), new XElement(Soap + "Body", respuesta)).ToString(SaveOptions.DisableFormatting);
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
