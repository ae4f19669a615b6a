// Stand-in for the REST API of the ADD document store ({SaciEndpoint}/storageRestServices/addapi/)
// that built code calls: server information, companies, documents and their metadata, responsible
// users and processes, latest uploads and the update of a company's schema. Errors answer
// {ErrorCode, ErrorMessage} (701: the company is not in ADD; 718: its schema is newer than the
// service's).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace AddService
{
    public class ServicioRest
    {
        /// <summary>Documentos que avanza cada consulta del avance de una actualización de esquema.</summary>
        private const int k_DocumentosPorConsulta = 10;

        private class ProcesoEsquema
        {
            public Empresa Empresa;
            public int Total;
            public int Procesados;
        }

        private class ErrorRest : Exception
        {
            public readonly int Estado;
            public readonly string Codigo;
            public ErrorRest(int estado, string codigo, string mensaje) : base(mensaje) { Estado = estado; Codigo = codigo; }
        }

        private readonly Almacen _almacen;
        private readonly string _version;
        private readonly string _numeroSerie;
        private readonly int _esquema;
        private readonly ConcurrentDictionary<string, ProcesoEsquema> _procesos = new ConcurrentDictionary<string, ProcesoEsquema>();

        public ServicioRest(Almacen almacen, string version, string numeroSerie, int esquema)
        {
            _almacen = almacen;
            _version = version;
            _numeroSerie = numeroSerie;
            _esquema = esquema;
        }

        /// <summary>Atiende una petición; ruta es lo que sigue a "addapi/".</summary>
        public void Atender(HttpListenerContext contexto, string ruta)
        {
            var peticion = contexto.Request;
            byte[] cuerpo;
            using (var memoria = new MemoryStream())
            {
                peticion.InputStream.CopyTo(memoria);
                cuerpo = memoria.ToArray();
            }
            int estado = 200;
            object respuesta;
            try
            {
                respuesta = Responder(peticion.HttpMethod, ruta.Trim('/').Split('/'), peticion.QueryString, cuerpo);
            }
            catch (ErrorRest ex)
            {
                estado = ex.Estado;
                respuesta = new { ErrorCode = ex.Codigo, ErrorMessage = ex.Message };
            }
            catch (Exception ex) when (ex is JsonException || ex is FormatException)
            {
                estado = 400;
                respuesta = new { ErrorCode = "400", ErrorMessage = ex.Message };
            }
            byte[] datos = Encoding.UTF8.GetBytes(respuesta as string ?? JsonConvert.SerializeObject(respuesta));
            contexto.Response.StatusCode = estado;
            contexto.Response.ContentType = "application/json; charset=utf-8";
            contexto.Response.ContentLength64 = datos.Length;
            contexto.Response.OutputStream.Write(datos, 0, datos.Length);
            contexto.Response.Close();
        }

        private object Responder(string metodo, string[] r, System.Collections.Specialized.NameValueCollection query, byte[] cuerpo)
        {
            string texto = Encoding.UTF8.GetString(cuerpo);
            string ruta = metodo + " " + r[0] + (r.Length > 1 ? "/" + r[1] : "");
            switch (ruta)
            {
                case "GET ":
                    return "\"ADD API\"";
                case "GET storageinfo":
                    return new { version = _version, serialnumber = _numeroSerie };
                case "GET companies":
                    return new { success = true, data = _almacen.Empresas().Select(DatosEmpresa).ToList() };
                case "POST companies":
                    {
                        var alta = JObject.Parse(texto);
                        string rfc = (string)alta["CompanyRFC"];
                        if (string.IsNullOrWhiteSpace(rfc))
                            throw new ErrorRest(400, "400", "Falta el RFC de la empresa.");
                        if (_almacen.Empresas().Any(e => e.RFC.Equals(rfc, StringComparison.OrdinalIgnoreCase)))
                            throw new ErrorRest(409, "702", "Ya existe en el ADD una empresa con el RFC " + rfc);
                        var empresa = _almacen.AgregarEmpresa(rfc.ToUpperInvariant(), (string)alta["CompanyName"], _esquema);
                        return new { success = true, data = DatosEmpresa(empresa) };
                    }
                case "GET schemas/lastversion":
                    return new[] { "CFD", "RET" }.Select(t => new { type = t, schemaVersion = _esquema.ToString() }).ToList();
                case "GET servicios/processes":
                    return _almacen.ValoresMetadato(null, "ProcessApp");
            }
            if (r.Length < 2 && r[0] != "companies")
                throw new ErrorRest(404, "404", "Ruta desconocida: " + ruta);

            if (r[0] == "companies" && metodo == "DELETE" && r.Length == 2)
            {
                var empresa = EmpresaDe(r[1]);
                return new { success = _almacen.BorrarEmpresa(empresa) };
            }
            if (r[0] == "latestupload" && r.Length == 2)
            {
                var empresa = EmpresaDe(r[1]);
                if (metodo == "GET")
                    return _almacen.UltimaCarga(empresa.Id);
                _almacen.GuardarUltimaCarga(empresa.Id, JArray.Parse(texto).ToString());
                return "\"\"";
            }
            if (r[0] == "esquema")
                return Esquema(metodo, r);
            if (r[0] == "servicios" && r.Length >= 3)
            {
                var empresa = EmpresaDe(r[2]);
                switch (metodo + " " + r[1] + "/" + (r.Length > 3 ? (r.Length > 4 ? r[3] + "/*" : "*") : ""))
                {
                    case "POST document/":
                    case "POST otherdocument/":
                        {
                            var documento = _almacen.GuardarDocumento(empresa.Id, query["filename"] ?? "documento.xml", cuerpo);
                            if (r[1] == "document" && documento.Uuid == null)
                                throw new ErrorRest(400, "400", "El archivo no es un CFDI timbrado.");
                            return new { guiddocument = documento.Guid.ToString(), uuid = documento.Uuid };
                        }
                    case "PUT document/*":
                        if (_almacen.GuardarDocumento(empresa.Id, query["filename"] ?? "documento.xml", cuerpo, Guid.Parse(r[3])) == null)
                            throw new ErrorRest(404, "404", "No existe el documento " + r[3]);
                        return "\"\"";
                    case "GET document/":
                        return _almacen.Documentos(empresa.Id).Select(MetadataDocumento).ToList();
                    case "GET document/*":
                        return Encontrados(_almacen.Documentos(empresa.Id).Where(d => d.Guid.ToString().Equals(r[3], StringComparison.OrdinalIgnoreCase)), r[3]);
                    case "GET document/uuid/*":
                        return Encontrados(_almacen.Documentos(empresa.Id).Where(d => string.Equals(d.Uuid, r[4], StringComparison.OrdinalIgnoreCase)), r[4]);
                    case "PUT metadata/":
                        foreach (var doc in JObject.Parse(texto)["data"])
                        {
                            var campos = doc["metadata"].ToDictionary(m => (string)m["Field"], m => (string)m["Value"]);
                            if (!_almacen.CambiarMetadatos(empresa.Id, (string)doc["guiddocument"], campos))
                                throw new ErrorRest(404, "404", "No existe el documento " + (string)doc["guiddocument"]);
                        }
                        return "\"\"";
                    case "GET responsibles/":
                        return _almacen.ValoresMetadato(empresa.Id, "UserResponsibleApp");
                }
            }
            throw new ErrorRest(404, "404", "Ruta desconocida: " + metodo + " " + string.Join("/", r));
        }

        /// <summary>
        /// GET esquema/{empresa}: si su esquema es el del servicio. POST esquema/{empresa}: inicia
        /// su actualización, que recorre sus documentos. GET esquema/proceso/{guid}: el avance.
        /// </summary>
        private object Esquema(string metodo, string[] r)
        {
            if (metodo == "GET" && r.Length == 3 && r[1] == "proceso")
            {
                if (!_procesos.TryGetValue(r[2], out var proceso))
                    throw new ErrorRest(404, "404", "No existe el proceso " + r[2]);
                lock (proceso)
                {
                    proceso.Procesados = Math.Min(proceso.Total, proceso.Procesados + k_DocumentosPorConsulta);
                    bool terminado = proceso.Procesados == proceso.Total;
                    if (terminado)
                        _almacen.CambiarEsquema(proceso.Empresa, _esquema);
                    return new
                    {
                        Progreso = proceso.Total == 0 ? 100 : proceso.Procesados * 100 / proceso.Total,
                        Processed = proceso.Procesados,
                        TotalFiles = proceso.Total,
                        Action = terminado ? "updated" : "updating"
                    };
                }
            }
            if (r.Length != 2)
                throw new ErrorRest(404, "404", "Ruta desconocida: " + string.Join("/", r));
            var empresa = EmpresaDe(r[1]);
            if (metodo == "GET")
            {
                string accion = empresa.Esquema > _esquema ? "disable" : empresa.Esquema < _esquema ? "update" : "none";
                return new { isvalid = empresa.Esquema == _esquema, action = accion };
            }
            if (empresa.Esquema > _esquema)
                throw new ErrorRest(409, "718", "La empresa tiene una versión de esquema superior a la del servicio.");
            string guid = Guid.NewGuid().ToString();
            _procesos[guid] = new ProcesoEsquema { Empresa = empresa, Total = _almacen.Documentos(empresa.Id).Count };
            return new { GuidProcess = guid, Action = "update" };
        }

        private Empresa EmpresaDe(string id)
        {
            return _almacen.Empresa(id) ?? throw new ErrorRest(404, "701", "La empresa " + id + " no está registrada en el ADD.");
        }

        private static object Encontrados(IEnumerable<Documento> documentos, string buscado)
        {
            var lista = documentos.Select(MetadataDocumento).ToList();
            if (lista.Count == 0)
                throw new ErrorRest(404, "404", "No existe el documento " + buscado);
            return lista;
        }

        private static object DatosEmpresa(Empresa e)
        {
            return new { e.Id, DSLID = e.DSLID, DSL = e.DSLID, e.RFC, e.RazonSocial, InClientDSL = true };
        }

        private static object MetadataDocumento(Documento d)
        {
            string Valor(string campo) => d.Metadatos.TryGetValue(campo, out var v) ? v : null;
            return new
            {
                guiddocument = d.Guid.ToString(),
                uuid = d.Uuid,
                referenceapp = Valor("ReferenceApp"),
                notesapp = Valor("NotesApp"),
                processapp = Valor("ProcessApp"),
                userresponsibleapp = Valor("UserResponsibleApp")
            };
        }
    }
}
