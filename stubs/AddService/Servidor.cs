// Stand-in for the local SACI server: its SOAP services ({address}/security, /sessions,
// /digitalstorage) and its REST API ({address}/storageRestServices/addapi/) on one HttpListener at
// one address, such as http://localhost:8090/saci, over one store.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.ServiceModel;
using System.Threading.Tasks;

namespace AddService
{
    public class Servidor : IDisposable
    {
        private const string k_RutaRest = "/storageRestServices/addapi/";

        private readonly string _direccion;
        private readonly HttpListener _listener = new HttpListener();
        private readonly ServicioRest _rest;
        private readonly ServiciosSoap _soap;

        /// <param name="direccion">La dirección de SACI, como la da SaciEndpoint.</param>
        /// <param name="carpeta">Donde se guardan empresas, documentos y últimas cargas.</param>
        /// <param name="esquema">La versión de esquema del servicio.</param>
        public Servidor(string direccion, string carpeta, string version, int esquema)
        {
            _direccion = direccion.TrimEnd('/');
            var almacen = new Almacen(carpeta);
            _rest = new ServicioRest(almacen, version, "SACI-" + new Uri(_direccion).Port, esquema);
            _soap = new ServiciosSoap(almacen);
            _listener.Prefixes.Add(_direccion + "/");
        }

        public void Start()
        {
            try
            {
                _listener.Start();
            }
            catch
            {
                Dispose();
                throw;
            }
            Task.Run(Escuchar);
        }

        private async Task Escuchar()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext contexto;
                try
                {
                    contexto = await _listener.GetContextAsync();
                }
                catch (Exception) when (!_listener.IsListening)
                {
                    return;
                }
                _ = Task.Run(() => Atender(contexto));
            }
        }

        private void Atender(HttpListenerContext contexto)
        {
            string ruta = contexto.Request.Url.AbsolutePath;
            if (contexto.Request.HttpMethod == "POST" && (contexto.Request.ContentType ?? "").StartsWith("text/xml", StringComparison.OrdinalIgnoreCase))
            {
                AtenderSoap(contexto);
                return;
            }
            int i = ruta.IndexOf(k_RutaRest, StringComparison.OrdinalIgnoreCase);
            if (i < 0)
            {
                contexto.Response.StatusCode = 404;
                contexto.Response.Close();
                return;
            }
            Console.WriteLine(contexto.Request.HttpMethod + " " + contexto.Request.Url.PathAndQuery);
            _rest.Atender(contexto, Uri.UnescapeDataString(ruta.Substring(i + k_RutaRest.Length)));
        }

        private void AtenderSoap(HttpListenerContext contexto)
        {
            string respuesta;
            contexto.Response.StatusCode = 200;
            try
            {
                using (var reader = new StreamReader(contexto.Request.InputStream, Encoding.UTF8))
                    respuesta = _soap.Atender(reader.ReadToEnd());
            }
            catch (Exception ex) when (ex is FaultException || ex is System.Runtime.Serialization.SerializationException || ex is System.Xml.XmlException || ex is FormatException || ex is InvalidOperationException)
            {
                contexto.Response.StatusCode = 500;
                respuesta = ServiciosSoap.Falta(ex.Message);
            }
            byte[] datos = Encoding.UTF8.GetBytes(respuesta);
            contexto.Response.ContentType = "text/xml; charset=utf-8";
            contexto.Response.ContentLength64 = datos.Length;
            contexto.Response.OutputStream.Write(datos, 0, datos.Length);
            contexto.Response.Close();
        }

        public void Dispose()
        {
            if (_listener.IsListening)
                _listener.Close();
        }
    }
}
