#region

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Web.UI.WebControls;
using IxreNex.ADD.Client;
using IxreNex.ADD.DigitalStorageServiceReference;
using IxreNex.ADD.Repository;
using IxreNex.ADD.SecurityServiceReference;
using IxreNex.ADD.SessionServiceReference;
using IxreNex.Common;
using IxreNex.Models.ADD;
using IxreNex.Models.ADD.Client;
using IxreNex.Models.Storage.Data;
using Newtonsoft.Json;
using SaciEntities.Sessions;
using SaciEntities.Sessions.Etc;
using SyvaTec.Add.Schemas.AddDocument;

#endregion

namespace IxreNex.ADD
{
    /// <summary>
    /// Cliente del ADD a través del servidor SACI local: sesiones (servicios de seguridad y
    /// sesiones), empresas (DigitalStorage) y documentos, metadatos y esquemas
    /// ({SaciUri}/storageRestServices).
    /// </summary>
    public class ADDManager : IADDManager
    {
        /// <summary>
        /// Versión de SACI desde la que el servicio ofrece la lista de empresas en caché.
        /// </summary>
        private const string k_VersionSaciMinima = "4.4.2.0";
        /// <summary>
        /// Maximum number of users asked for in each call to GetUsuariosResponsables.
        /// </summary>
        private const int k_LimiteResponsables = 100;

        private readonly string _endpoint;
        private readonly string _user;
        private readonly string _password;
        /// <summary>
        /// Users are cached per company GUID until a call with forceRefresh replaces the entry.
        /// </summary>
        private readonly ConcurrentDictionary<string, List<ListItem>> _responsables = new ConcurrentDictionary<string, List<ListItem>>();
        private Session _session;
        private int _type;

        public event CompanyCreatedEventHandler CompanyCreated;

        #region Constructors

        /// <summary>
        /// Toma la dirección de SACI de su configuración.
        /// </summary>
        public ADDManager() : this(null)
        {
        }

        public ADDManager(string endpoint)
        {
            var configuracion = new SaciConfiguration();
            // The configuration must finish loading before Endpoint, User and Password are read
            // below.
            configuracion.InitializeAsync().GetAwaiter().GetResult();
            _endpoint = (string.IsNullOrEmpty(endpoint) ? configuracion.Endpoint : endpoint).TrimEnd('/');
            _user = configuracion.User;
            _password = configuracion.Password;
        }

        #endregion

        public string SaciUri => _endpoint;

        #region Sesiones

        /// <summary>
        /// Abre una sesión en SACI con el usuario de la configuración y le asocia la empresa.
        /// </summary>
        public Session GetSession(string guidCompany)
        {
            Session s = new Session();
            s.user = new User();
            s.aplication = new Aplication();
            s.user.name = _user;
            s.user.password = _password;

            using (var sec = new SecurityServicesClient(new BasicHttpBinding(), new EndpointAddress(GetUri("security"))))
            {
                // Login returns the session that is used from here on. Its guid is what
                // SetValueObSession below ties the company to.
                s = sec.Login(s);
            }

            ObSession ojbetoSesion = new ObSession();
            ojbetoSesion.ControlTagSaci = new ControlTagSaci();
            // InitSession passes null, so that session is not tied to any company.
            ojbetoSesion.ControlTagSaci.GuidDSL = guidCompany;
            ojbetoSesion.Guid = s.guid;
            ojbetoSesion.User = s.user.name;
            using (var x = new SessionServicesClient(new BasicHttpBinding(), new EndpointAddress(GetUri("sessions"))))
            {
                x.SetValueObSession(s, "ObSession", ojbetoSesion);
            }
            return s;
        }

        public void InitSession()
        {
            _session = GetSession(null);
        }

        #endregion

        #region Empresas

        public List<Company> GetCompanies(bool HS = true)
        {
            // The session is opened lazily and reopened after the catch below clears it.
            if (_session == null)
                InitSession();

            // Initialize runs on each call with the current endpoint, before Instance is used.
            CompanyRepository.Initialize(_endpoint);
            try
            {
                return CompanyRepository.Instance.getCompanies(_session.guid, HS)
                    .Select(x => new Company { Id = x.guidIndex, Name = x.aliasIndex, RFC = x.RFC })
                    .ToList();
            }
            catch
            {
                // Una sesión que SACI ya no tiene (SACI se reinició) no se reutiliza: la siguiente
                // llamada abre otra.
                _session = null;
                throw;
            }
        }

        public Company GetCompanyInfo(string guidCompany)
        {
            // Ids are matched without regard to case. An unknown company gives an empty Company
            // rather than null, so GetCompanyRFC does not throw.
            return GetCompanies().FirstOrDefault(x => string.Equals(x.Id, guidCompany, StringComparison.OrdinalIgnoreCase)) ?? new Company();
        }

        public string GetCompanyRFC(string guidCompany)
        {
            return GetCompanyInfo(guidCompany).RFC;
        }

        public StorageBasicInfo GetCompanyData(string guidCompany)
        {
            // Called for its side effects: it opens the session and initializes CompanyRepository
            // before Instance is read. The list itself is discarded.
            GetCompanies();
            return CompanyRepository.Instance.getCompanyByIndex(guidCompany);
        }

        /// <summary>
        /// Da de alta la empresa en el ADD y avisa con CompanyCreated.
        /// </summary>
        public async Task<AddCompanyresponse> CreateCompanyInADD(CompaniesData company)
        {
            var respuesta = await Storage().AddCompanyAsync(new AddCompanyRequest
            {
                CompanyRFC = company.RFC,
                CompanyName = company.Nombre ?? string.Empty
            });

            // CompanyCreated is raised whether or not respuesta.success is true. Handlers see a
            // null DSLID when the service returned no data.
            company.DSLID = respuesta.data?.DSLID;
            CompanyCreated?.Invoke(this, new CompanyCreatedEventArgs(company));
            return new AddCompanyresponse
            {
                addCompanyID = respuesta.data?.DSLID,
                message = respuesta.success ? "Empresa creada en ADD" : "No se pudo crear la empresa en ADD"
            };
        }

        /// <summary>
        /// Los documentos pertenecen a la empresa cuando ella es su emisor o su receptor.
        /// </summary>
        public bool ValidateRFCOwnership(List<SATReceipt> list, string guidCompany)
        {
            string rfc = GetCompanyRFC(guidCompany);
            if (string.IsNullOrEmpty(rfc))
                return false;

            // An empty list returns true once the company's RFC is known.
            return list.All(x => string.Equals(x.RFC, rfc, StringComparison.OrdinalIgnoreCase)
                              || string.Equals(x.RFCReceptor, rfc, StringComparison.OrdinalIgnoreCase));
        }

        #endregion

        #region Catálogos

        public List<ListItem> GetResponsables(string guidCompany, bool forceRefresh = false)
        {
            if (!forceRefresh && _responsables.TryGetValue(guidCompany, out var guardados))
                return guardados;

            // A new session tied to this company is opened on every uncached call.
            var session = GetSession(guidCompany);
            using (var client = CreateDigitalStorageClient())
            {
                var lista = client.GetUsuariosResponsables(session.guid, k_LimiteResponsables)
                    .Select(x => new ListItem(x, x))
                    .ToList();
                _responsables[guidCompany] = lista;
                return lista;
            }
        }

        public List<ListItem> GetProcesses()
        {
            return Storage().Enviar<List<string>>("GET", "servicios/processes", null)
                .Select(x => new ListItem(x, x))
                .ToList();
        }

        public void SetType(int type)
        {
            _type = type;
        }

        #endregion

        #region Documentos

        /// <summary>
        /// Los documentos de la empresa que guarda el ADD, con sus metadatos.
        /// </summary>
        public SATReceiptResult GetSATReceipts(string guidCompany, ref LoadingSummary summary)
        {
            var result = new SATReceiptResult { SATReceipts = new List<SATReceipt>(), Message = new System.Text.StringBuilder() };
            var docs = Storage(guidCompany).Enviar<List<MetadataDocument>>("GET", "servicios/document/" + guidCompany, null);
            foreach (var doc in docs)
            {
                result.SATReceipts.Add(new SATReceipt
                {
                    GuidDocument = Guid.TryParse(doc.guiddocument, out var g) ? g : Guid.Empty,
                    UUID = doc.uuid,
                    Reference = doc.referenceapp,
                    Observations = doc.notesapp,
                    Process = doc.processapp,
                    Responsable = doc.userresponsibleapp
                });
            }
            result.ExistsDocuments = result.SATReceipts.Count;
            // Everything arrives in one call, so the summary is filled once with final counts and
            // marked finished.
            if (summary != null)
            {
                summary.TotalDocs = result.SATReceipts.Count;
                summary.Counter = result.SATReceipts.Count;
                summary.IsFinishedSATReceipt = true;
                summary.IsFinished = true;
            }
            return result;
        }

        /// <summary>
        /// Sube al ADD el archivo de cada comprobante; a los que suben se les pone el guid con que
        /// el ADD los guarda. Los que fallan quedan sin guid para intentarlo de nuevo.
        /// </summary>
        public void SaveDocumentADD(ref List<SATReceipt> list, string guidCompany)
        {
            var storage = Storage(guidCompany);
            foreach (var receipt in list)
            {
                try
                {
                    // A failure, including a guid that does not parse, is logged and the loop
                    // moves on. That receipt keeps the GuidDocument it had before.
                    var respuesta = storage.AddDocument(receipt.PathDocument);
                    receipt.GuidDocument = Guid.Parse(respuesta.guiddocument);
                    // A UUID already on the receipt is kept.
                    if (string.IsNullOrEmpty(receipt.UUID))
                        receipt.UUID = respuesta.uuid;
                }
                catch (Exception ex)
                {
                    ExceptionManager.ManageException(ex, "SaveDocumentADD UUID:" + receipt.UUID, "");
                }
            }
        }

        /// <summary>
        /// Guarda en el ADD la referencia, observaciones, proceso y responsable de los comprobantes
        /// que ya tienen guid en el ADD.
        /// </summary>
        public void SaveMetadataADD(List<SATReceipt> list, string guidCompany)
        {
            var storage = Storage(guidCompany);
            foreach (var receipt in list.Where(x => x.GuidDocument != Guid.Empty))
            {
                storage.UpdateMetadataDocument(receipt.GuidDocument.ToString(), new MetadataDocument
                {
                    referenceapp = receipt.Reference,
                    notesapp = receipt.Observations,
                    processapp = receipt.Process,
                    userresponsibleapp = receipt.Responsable
                });
            }
        }

        public void SaveLatestUpload(List<SATReceipt> list, string guidCompany)
        {
            Storage(guidCompany).Enviar<string>("PUT", "latestupload/" + guidCompany, list);
        }

        public List<SATReceipt> GetLatestUpload(string guidCompany)
        {
            // A null response becomes an empty list.
            return Storage(guidCompany).Enviar<List<SATReceipt>>("GET", "latestupload/" + guidCompany, null) ?? new List<SATReceipt>();
        }

        public string GetTempDirectory()
        {
            // The trailing separator lets callers append a file name directly. CreateDirectory
            // does nothing when the folder exists.
            string path = Path.Combine(Path.GetTempPath(), "TEMPXML") + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(path);
            return path;
        }

        #endregion

        #region SACI

        public string GetSaciVersion()
        {
            return Storage().GetStorageInfo().version;
        }

        public string GetSerialNumber()
        {
            return Storage().GetStorageInfo().serialnumber;
        }

        public bool ValidateSaciVersion()
        {
            return ValidateSaciVersion(k_VersionSaciMinima);
        }

        /// <summary>
        /// True cuando la versión de SACI es la dada o una posterior; false si no se puede saber.
        /// </summary>
        public bool ValidateSaciVersion(string version)
        {
            try
            {
                return Version.TryParse(GetSaciVersion(), out var actual) && actual >= Version.Parse(version);
            }
            catch (Exception ex)
            {
                ExceptionManager.ManageException(ex, "ValidateSaciVersion", "");
                return false;
            }
        }

        public bool IsSaciRunning()
        {
            return new SaciConfiguration().CheckAvailabilityAsync(_endpoint).GetAwaiter().GetResult().isActive;
        }

        #endregion

        #region Clientes

        public storageRestServices Storage(string guidCompany = null)
        {
            // A new client is created per call. A null guidCompany is for calls not tied to a
            // company.
            return new storageRestServices(guidCompany, _endpoint + "/storageRestServices");
        }

        private DigitalStorageClient CreateDigitalStorageClient()
        {
            // The limit is raised from WCF's 65536-byte default so large replies are not rejected.
            return new DigitalStorageClient(new BasicHttpBinding { MaxReceivedMessageSize = int.MaxValue }, new EndpointAddress(GetUri("digitalstorage")));
        }

        private Uri GetUri(string service)
        {
            return new Uri(_endpoint + "/" + service);
        }

        #endregion
    }
}
