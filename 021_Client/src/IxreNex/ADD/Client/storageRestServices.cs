using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using SyvaTec.Add.Schemas.AddDocument;
using SyvaTec.Add.Schemas.Reference;
using SyvaTec.Add.Schemas.Storage;

namespace IxreNex.ADD.Client
{
    /// <summary>
    /// REST client of the ADD storage service ({SaciUri}/storageRestServices). Its routes hang from
    /// "addapi/"; the document routes name the company (uuid) the client was made for.
    /// </summary>
    public class storageRestServices : IStorageRestServiceOperations
    {
        /// <summary>
        /// Both fields are fixed at construction, so one instance always talks to one base URL and
        /// one company.
        /// </summary>
        private readonly string _baseUrl;
        private readonly string _uuid;

        /// <summary>
        /// Pausa entre consultas del avance de la actualización de esquemas.
        /// </summary>
        public int IntervaloConsultaMs { get; set; } = 500;

        /// <summary>
        /// _uuid stays null. C# concatenation treats null as empty, so the document routes built
        /// from it end in the bare prefix, e.g. "servicios/document/".
        /// </summary>
        public storageRestServices(string baseUrl) : this(null, baseUrl)
        {
        }

        public storageRestServices(string uuid, string baseUrl)
        {
            _uuid = uuid;
            _baseUrl = baseUrl.TrimEnd('/') + "/addapi/";
        }

        #region Tipos de respuesta

        /// <summary>
        /// Error answer of the service.
        /// </summary>
        public class ErrorResponse
        {
            /// <summary>
            /// Newtonsoft matches JSON names to these properties without regard to case. LeerError
            /// fills only ErrorCode and ErrorMessage when the body is not JSON.
            /// </summary>
            public string code { get; set; }
            public string description { get; set; }
            public string ErrorCode { get; set; }
            public string ErrorMessage { get; set; }
            public EstadoProceso Status { get; set; }
        }

        /// <summary>
        /// Estado de un proceso del servicio.
        /// </summary>
        public class EstadoProceso
        {
            public string Guid { get; set; }
            public string Estado { get; set; }
        }

        /// <summary>
        /// Una empresa del ADD.
        /// </summary>
        public class CompanyData
        {
            public Guid Id { get; set; }
            public Guid? DSLID { get; set; }
            public Guid? DSL { get; set; }
            public string RFC { get; set; }
            public string RazonSocial { get; set; }
            public bool InvalidFielCertificate { get; set; }
            public string FielMessageError { get; set; }
            public DateTime? DateStartFiel { get; set; }
            public DateTime? DateEndFiel { get; set; }
            public bool InClientDSL { get; set; }
        }

        public class AddCompanyResponse
        {
            public bool success { get; set; }
            public CompanyData data { get; set; }
        }

        public class CompaniesResponse
        {
            public bool success { get; set; }
            public List<CompanyData> data { get; set; }
        }

        public class DeleteCompanyResponse
        {
            /// <summary>
            /// Nullable so an answer that omits "success" reads as null, not false.
            /// </summary>
            public bool? success { get; set; }
            public string ErrorMessage { get; set; }
        }

        #endregion

        #region Empresas

        public Task<AddCompanyResponse> AddCompanyAsync(AddCompanyRequest request)
        {
            // Task.Run moves the blocking HttpWebRequest call off the caller's thread. Errors
            // surface when the task is awaited.
            return Task.Run(() => Enviar<AddCompanyResponse>("POST", "companies", request));
        }

        public Task<DeleteCompanyResponse> DeleteCompanyAsync(string id)
        {
            return Task.Run(() =>
            {
                try
                {
                    return Enviar<DeleteCompanyResponse>("DELETE", "companies/" + id, null);
                }
                catch (WebException ex)
                {
                    // On any WebException the failure comes back in the response instead of being
                    // thrown. With no response body, the exception's own message is used.
                    return new DeleteCompanyResponse { success = false, ErrorMessage = LeerError(ex)?.ErrorMessage ?? ex.Message };
                }
            });
        }

        public Task<CompaniesResponse> GetCompaniesAsync()
        {
            return Task.Run(() => Enviar<CompaniesResponse>("GET", "companies", null));
        }

        #endregion

        #region Documentos

        public Response AddDocument(string filePath)
        {
            return SubirArchivo("servicios/document/" + _uuid, filePath);
        }

        public Response AddOtherDocument(string filePath)
        {
            return SubirArchivo("servicios/otherdocument/" + _uuid, filePath);
        }

        public void UpdateDocument(string guiddoc, string filePath)
        {
            // The service's answer is parsed into Response and then dropped.
            SubirArchivo("servicios/document/" + _uuid + "/" + guiddoc, filePath, "PUT");
        }

        public ResponseDocs GetDocumentInfo(string guiddoc)
        {
            return ConsultarDocumentos("servicios/document/" + _uuid + "/" + guiddoc);
        }

        public ResponseDocs GetDocumentGUID(string uuid)
        {
            return ConsultarDocumentos("servicios/document/" + _uuid + "/uuid/" + uuid);
        }

        public void UpdateReferences(InputArrayReference data)
        {
            // Enviar<string> returns the raw text unparsed, so an empty or non-JSON answer does
            // not throw.
            Enviar<string>("PUT", "servicios/references/" + _uuid, data);
        }

        /// <summary>
        /// Envía los metadatos de la aplicación de un documento como pares campo/valor, los mismos
        /// que el importador envía a la misma ruta.
        /// </summary>
        public void UpdateMetadataDocument(string guiddoc, MetadataDocument metadata)
        {
            // Null values are still sent as JSON null, because Newtonsoft includes nulls by
            // default.
            var campos = new List<object>
            {
                new { Field = "ReferenceApp", Value = metadata.referenceapp },
                new { Field = "NotesApp", Value = metadata.notesapp },
                new { Field = "ProcessApp", Value = metadata.processapp },
                new { Field = "UserResponsibleApp", Value = metadata.userresponsibleapp }
            };
            // Body sent is
            // {"data":[{"guiddocument":guiddoc,"metadata":[{"Field":..,"Value":..},...]}]}, one
            // document per call.
            Enviar<string>("PUT", "servicios/metadata/" + _uuid,
                new { data = new[] { new { guiddocument = guiddoc, metadata = campos } } });
        }

        public List<string> GetListResponsibleApp()
        {
            return Enviar<List<string>>("GET", "servicios/responsibles/" + _uuid, null);
        }

        public StorageInfo GetStorageInfo()
        {
            return Enviar<StorageInfo>("GET", "storageinfo", null);
        }

        public async Task<string> GetExportUuidsToZip(string folderPath, List<Guid> guiddocs)
        {
            // The guid list goes as a JSON array. The whole zip is held in memory before it is
            // written.
            byte[] zip = await Task.Run(() => Solicitar("POST", "servicios/export/" + _uuid, JsonConvert.SerializeObject(guiddocs), "application/json"));
            Directory.CreateDirectory(folderPath);
            // A fresh guid name means repeated exports to the same folder never overwrite each
            // other.
            string archivo = Path.Combine(folderPath, Guid.NewGuid().ToString() + ".zip");
            File.WriteAllBytes(archivo, zip);
            return archivo;
        }

        #endregion

        #region Esquemas

        /// <summary>
        /// Pregunta si el esquema de la empresa está al día. Cuando el servicio pide desactivar la
        /// empresa se llama DisableCompanyCallback con su guid.
        /// </summary>
        public Task<(ValidaesquemaAction value, ErrorResponse error)> Validaesquema(string guidEmpresa, Action<string> DisableCompanyCallback)
        {
            return Task.Run<(ValidaesquemaAction, ErrorResponse)>(() =>
            {
                try
                {
                    var valida = Enviar<ValidaesquemaAction>("GET", "esquema/" + guidEmpresa, null);
                    if (valida.action == "disable")
                        DisableCompanyCallback?.Invoke(guidEmpresa);
                    return (valida, null);
                }
                catch (WebException ex) when (ex.Response != null)
                {
                    return (null, LeerError(ex));
                }
            });
        }

        /// <summary>
        /// Pide la actualización del esquema de la empresa y sigue su avance hasta el 100 %,
        /// informando cada avance a progressCallback.
        /// </summary>
        public Task<(ActualizaresquemaAction value, ErrorResponse error)> Actualizaresquema(string guidEmpresa, bool isUnique, Action<int> progressCallback, Action<string> DisableCompanyCallback)
        {
            return Task.Run<(ActualizaresquemaAction, ErrorResponse)>(async () =>
            {
                ActualizaresquemaAction accion;
                try
                {
                    // bool.ToString() gives "True"/"False", so it is lowered to "true"/"false" for
                    // the query.
                    accion = Enviar<ActualizaresquemaAction>("POST", "esquema/" + guidEmpresa + "?unique=" + isUnique.ToString().ToLowerInvariant(), null);
                }
                catch (WebException ex) when (ex.Response != null)
                {
                    var error = LeerError(ex);
                    // 718: la empresa tiene un esquema más nuevo que el servicio.
                    if (error?.ErrorCode == "718")
                        DisableCompanyCallback?.Invoke(guidEmpresa);
                    return (null, error);
                }

                // The loop ends only when Progreso reaches 100 or a request throws. Errors while
                // polling are not caught and fault the task.
                while (true)
                {
                    var avance = Enviar<Verificarproceso>("GET", "esquema/proceso/" + accion.GuidProcess, null);
                    progressCallback?.Invoke(avance.Progreso);
                    if (avance.Progreso >= 100)
                    {
                        // The final Action comes from the last progress answer and is copied onto
                        // the first answer, so the caller sees the outcome of the process.
                        accion.Action = avance.Action;
                        return (accion, null);
                    }
                    // IntervaloConsultaMs is read on every round, so changing it affects a poll
                    // already running.
                    await Task.Delay(IntervaloConsultaMs);
                }
            });
        }

        #endregion

        #region Llamadas HTTP

        private ResponseDocs ConsultarDocumentos(string ruta)
        {
            try
            {
                var docs = Enviar<List<MetadataDocument>>("GET", ruta, null);
                // An empty list gives IsOk = false, but Docs is still set.
                return new ResponseDocs { IsOk = docs.Count > 0, Docs = docs };
            }
            catch (WebException ex) when (ex.Response != null)
            {
                return new ResponseDocs { IsOk = false, MessageError = LeerError(ex)?.ErrorMessage ?? ex.Message };
            }
        }

        private Response SubirArchivo(string ruta, string filePath, string metodo = "POST")
        {
            // Escaped for the query string, e.g. "a b.xml" becomes "a%20b.xml".
            string nombre = Uri.EscapeDataString(Path.GetFileName(filePath));
            byte[] respuesta = Solicitar(metodo, ruta + "?filename=" + nombre, File.ReadAllBytes(filePath), "application/octet-stream");
            return JsonConvert.DeserializeObject<Response>(Encoding.UTF8.GetString(respuesta));
        }

        internal T Enviar<T>(string metodo, string ruta, object cuerpo)
        {
            // A null body means no request body is sent.
            byte[] datos = cuerpo == null ? null : Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(cuerpo));
            string texto = Encoding.UTF8.GetString(Solicitar(metodo, ruta, datos, "application/json"));
            // For T = string the text is returned as is. The cast through object is needed because
            // T is generic.
            return typeof(T) == typeof(string) ? (T)(object)texto : JsonConvert.DeserializeObject<T>(texto);
        }

        private byte[] Solicitar(string metodo, string ruta, object cuerpo, string tipo)
        {
            // Only byte[] or string produce a body. Any other object sends none.
            byte[] datos = cuerpo as byte[] ?? (cuerpo is string s ? Encoding.UTF8.GetBytes(s) : null);
            var request = (HttpWebRequest)WebRequest.Create(_baseUrl + ruta);
            request.Method = metodo;
            request.Accept = "application/json";
            if (datos != null)
            {
                request.ContentType = tipo;
                // ContentLength must be set before GetRequestStream. Writing a different number of
                // bytes than declared fails the request.
                request.ContentLength = datos.Length;
                using (Stream stream = request.GetRequestStream())
                    stream.Write(datos, 0, datos.Length);
            }
            else if (metodo != "GET")
            {
                // POST/PUT/DELETE without a body still declare length 0, since servers may answer
                // 411 Length Required without one.
                request.ContentLength = 0;
            }
            // GetResponse throws WebException for non-success status codes, with Response holding
            // the error answer. This is why the callers filter on ex.Response != null.
            using (var response = (HttpWebResponse)request.GetResponse())
            using (var memoria = new MemoryStream())
            {
                response.GetResponseStream().CopyTo(memoria);
                return memoria.ToArray();
            }
        }

        private static ErrorResponse LeerError(WebException ex)
        {
            // Timeouts and name-resolution failures have no Response.
            if (ex.Response == null)
                return null;
            using (var reader = new StreamReader(ex.Response.GetResponseStream(), Encoding.UTF8))
            {
                try
                {
                    return JsonConvert.DeserializeObject<ErrorResponse>(reader.ReadToEnd());
                }
                catch (JsonException)
                {
                    // A non-JSON error body falls back to the numeric HTTP status, e.g. "500",
                    // plus the exception message.
                    return new ErrorResponse { ErrorCode = ((int)((HttpWebResponse)ex.Response).StatusCode).ToString(), ErrorMessage = ex.Message };
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// Alta de una empresa en el ADD.
    /// </summary>
    public class AddCompanyRequest
    {
        /// <summary>
        /// Serialized as is by Enviar, with these property names as the JSON keys.
        /// </summary>
        public string CompanyRFC { get; set; }
        public string CompanyName { get; set; }
    }
}
