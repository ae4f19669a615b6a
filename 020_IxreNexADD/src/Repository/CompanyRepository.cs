/*
 * Keeps one process-wide repository of company storage records from a digital storage service.
 * Initialize must run before Instance, which otherwise throws, and later Initialize calls retarget
 * the existing instance. A static company list is shared by all callers: getCompanies and
 * updateListCompanies replace it, UpdateEndpoint empties it, and getCompanyByIndex searches it.
 * CreateOwner registers a company's security member through its own short-lived client.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using System.Threading.Tasks;
using IxreNex.ADD.DigitalStorageServiceReference;
using IxreNex.Logger;
using IxreNex.Models.Storage.Data;

namespace IxreNex.ADD.Repository
{
    public class CompanyRepository
    {
        private static volatile CompanyRepository instance;
        private static object syncInst = new object();
        /// <summary>
        /// Shared across all callers; each fetch replaces the reference rather than filling the
        /// existing list.
        /// </summary>
        private static volatile List<StorageBasicInfo> listCompanies = new List<StorageBasicInfo>();

        private string _endpoint = "";
        private DigitalStorageClient digitalStorageClient;

        private CompanyRepository(string endpoint)
        {
            _endpoint = endpoint;
            // _endpoint must be set before this, since GetUri builds the address from it;
            // otherwise the client keeps its configured default address.
            digitalStorageClient = new DigitalStorageClient();

            var uri = GetUri("digitalstorage");
            if (uri != null)
            {
                digitalStorageClient.Endpoint.Address = new EndpointAddress(uri);
            }
        }

        public static CompanyRepository Instance
        {
            get
            {
                if (instance == null)
                    throw new InvalidOperationException(
                        "CompanyRepository no ha sido inicializado. Use Initialize primero.");
                return instance;
            }
        }

        public static void Initialize(string endpoint)
        {
            // A null or empty endpoint is ignored, which leaves Instance uninitialised if this is
            // the first call.
            if (string.IsNullOrEmpty(endpoint))
                return;

            lock (syncInst)
            {
                if (instance == null)
                {
                    instance = new CompanyRepository(endpoint);
                }
                else
                {
                    instance.UpdateEndpoint(endpoint);
                }
            }
        }


        public void UpdateEndpoint(string endpoint)
        {
            if (string.IsNullOrEmpty(endpoint))
                return;

            lock (syncInst)
            {
                _endpoint = endpoint;
                // A new client replaces the old one rather than being retargeted, and the company
                // list is cleared so that no entries read from the previous endpoint remain.
                digitalStorageClient = new DigitalStorageClient();

                var uri = GetUri("digitalstorage");
                if (uri != null)
                {
                    digitalStorageClient.Endpoint.Address = new EndpointAddress(uri);
                }

                listCompanies.Clear();
            }
        }


        public List<StorageBasicInfo> getCompanies(string guidSession, bool HS = true)
        {
            bool isVersion444OrGreater = false;
            var leerTuristaService = new ADDManager(_endpoint);
            isVersion444OrGreater = leerTuristaService.ValidateSaciVersion("4.4.2.0");

            if (guidSession != null)
            {
                if (HS == false)
                {
                    if (!isVersion444OrGreater)
                        listCompanies = digitalStorageClient.GetListStorageInfo(guidSession).ToList();
                    else
                        listCompanies = digitalStorageClient.GetListStorageInfoCached(guidSession).ToList();
                }
                else if (!isVersion444OrGreater)
                    listCompanies = digitalStorageClient.GetListStorageInfo(guidSession).ToList();
                else
                    listCompanies = digitalStorageClient.GetListStorageInfoCached(guidSession).ToList();
            }

            // A null guidSession skips the service and returns the current shared list, which may
            // be empty.
            return listCompanies;
        }

        // 1. Cargar la lista de compañías
        public void updateListCompanies(string guidSession)
        {
            // Clearing first empties the list object that earlier getCompanies calls returned,
            // before the static field is pointed at the freshly fetched list.
            listCompanies.Clear();
            listCompanies = digitalStorageClient.GetListStorageInfo(guidSession).ToList();
        }

        // 2. Consultar compañía por guid
        public StorageBasicInfo getCompanyByIndex(string guidCompany)
        {
            var newStorageBasicInfo = new StorageBasicInfo();

            if (listCompanies.Count > 0)
            {
                // Returns the first record whose guidIndex equals guidCompany; a missing match or
                // an empty list yields a new default StorageBasicInfo, never null.
                var storageBasicInfo = listCompanies.Where(x => x.guidIndex.Equals(guidCompany)).FirstOrDefault();
                if (storageBasicInfo == null)
                    return newStorageBasicInfo;
                else
                    return storageBasicInfo;
            }
            else
                return newStorageBasicInfo;
        }

        public async Task<bool> CreateOwner(string guidSession, CompaniesData Companie)
        {
            try
            {
                // The work runs on a thread-pool task, and any exception thrown inside it is
                // rethrown at the await and caught below.
                await Task.Run(() =>
                {
                    MemberTag[] arrayOfTags = new MemberTag[2];
                    arrayOfTags[0] = new MemberTag() { type = MemberTagType.RAZON_SOCIAL, text = Companie.Nombre };
                    arrayOfTags[1] = new MemberTag() { type = MemberTagType.RFC, text = Companie.RFC };

                    // The member gets read-only access to the index named by the company's DSLID,
                    // under a new random guid.
                    IndexSecurityMember indexSecurityMember = new IndexSecurityMember
                    {
                        index = Companie.DSLID.ToString(),
                        read = true,
                        write = false,
                        application = ApplicationType.Aduana,
                        member = new Member
                        {
                            guid = Guid.NewGuid().ToString(),
                            MemberTags = arrayOfTags
                        },
                    };

                    // This client uses the address set from the endpoint, or its configured
                    // default when none is set.
                    using (DigitalStorageClient digitalStorageClient = new DigitalStorageClient())
                    {
                        var uri = GetUri("digitalstorage");
                        if (uri != null)
                        {
                            digitalStorageClient.Endpoint.Address = new EndpointAddress(uri);
                        }
                        digitalStorageClient.SetSecurityIndexMetadata(guidSession, indexSecurityMember);
                    }
                });
                return true;
            }
            catch (Exception ex)
            {
                // Failures are logged and reported as false instead of propagating to the caller.
                Logger.Logger.WriteLog(Logger.LoggerType.Error, ex.Message, MethodBase.GetCurrentMethod(), ex, "");
                return false;
            }
        }

        private Uri GetUri(string saciUri)
        {
            if (string.IsNullOrEmpty(_endpoint))
                return null;

            // Trailing slashes are trimmed before one is appended, so an endpoint written with or
            // without a final '/' yields exactly one slash before 'digitalstorage'.
            return new Uri(_endpoint.TrimEnd('/') + '/' + saciUri);
        }
    }
}
