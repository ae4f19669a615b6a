namespace IxreNex.SATWebServices
{
    using System;
    using System.IO;
    using System.Collections.Generic;

    using IxreNex.SATWebServices.QueryProvider;
    using IxreNex.SATWebServices.Events;
    using IxreNex.SATWebServices.Services;
    using IxreNex.SATWebServices.Entities.CFDIRequest;
    using IxreNex.SATWebServices.Entities.Status;
    using IxreNex.Schemas.Storage;
    using IxreNex.Schemas.Configuration;
    using IxreNex.Schemas.SATWebService;
    using SyvaTec.Storage;
    using SyvaTec.Utils;
    using SyvaTec.Utils.Extensions;
    using Quartz;
    using SyvaTec.Storage.Interfaces;
    using IxreNex.SATWebServices.Entities.Request;
    using SyvaTec.Utils.Helpers;
    using System.Data.Common;
    using ComponenteFiscal.Conciliacion;
    using IxreNex.Schemas;
    using IxreNex.Utils;
    using IxreNex.SATWS.CfdiDownloadClient;
    using IxreNex.SATWebServices.Entities;
    using IxreNex.SATWebServices.Entities.Dto;
    using ComponenteFiscal.Validacion;


    public partial class Manager
    {
        #region Singleton
        private static object syncRoot = new Object();
        private static volatile Manager _instance;
        #endregion

        private ILocalStorage _localStorage;
        private QueryData _LocalStorageRequest;

        private IScheduler _scheduler;
        private JsonContent _jsonContent;
        private string _url;
        public static Manager Instance
        {
            get
            {
                // Double-checked locking: the first check avoids taking the lock once the instance
                // exists, and the second check, inside the lock, keeps two threads from both
                // creating one. The field is volatile so that other threads see the fully built
                // instance.
                if (_instance == null)
                {
                    lock (syncRoot)
                    {
                        if (_instance == null)
                            _instance = new Manager();
                    }
                }

                return _instance;
            }
        }

        public JsonContent jsonContent
        {
            get
            {
                return _jsonContent;
            }
            set
            {
                _jsonContent = value;
            }
        }
        public string Url
        {
            get
            {
                return _url;
            }
            set
            {
                _url = value;
            }
        }

        public string AddRfc { get; set; }

        public bool AddRfcIsLucene { get; set; } = false;

        public string RfcForDownloads { get; set; }

        public Guid CompanyGuid { get; set; }

        public DownloadProvider DownloadProvider { get; set; } = DownloadProvider.SAT_MX;

        /// <summary>
        /// Obtiene el token del api de cfdisat
        /// </summary>
        public string Token { get; set; }

        /// <summary>
        /// Numero de consultas pendientes en obtener a la vez
        /// </summary>
        public int TopPendingRows { get; set; } = 20;

        /// <summary>
        /// Numero de consultas en el pasado a la vez
        /// </summary>
        public int TopHistoryRows { get; set; } = 20;

        /// <summary>
        /// Inicializa una instancia de la clase <see cref="Manager"/> class.
        /// </summary>
        public Manager()
        {
            // Fiel records and request records are kept in two separate stores. Request methods
            // use _LocalStorageRequest only.
            _localStorage = new FIELData();
            _LocalStorageRequest = new QueryData();

            // Each Manager gets its own random CompanyGuid. Because the constructor is public, an
            // instance created directly has a different Guid from Instance.
            CompanyGuid = Guid.NewGuid();
        }

        #region Local Storage Iteration

        #region CFDI Crud

        /// <summary>
        /// Agregar nuevo dato para fiel
        /// </summary>
        /// <param name="fiel"></param>
        public void AddNewFiel(FielRow fiel)
        {
            // validamos los datos del certificado y llave
            ValidateRFCAndCertificate(fiel.Id, fiel.CertificateFullPath, fiel.KeyFullPath, fiel.Password);

            // Validation runs before this try block, so its exceptions go straight to the caller.
            // Only encryption and storage failures are caught and reported through
            // LocalStorageErrorEventHandler.
            try
            {
                // Regresamos esto para que se guarde el certificado
                string encrPassword = EncryptAndDecrypt.Encrypt(fiel.Password);

                // Pasamos es nueva encriptado la constraseña
                fiel.Password = encrPassword;

                // Mandamos el nuevo elemento a guardar
                _localStorage.Save(fiel);
            }
            catch (Exception ex)
            {
                ManagerErrorEventArgs ee = new ManagerErrorEventArgs() { Source = "LocalStorage", Error = ex.Message, ExecptionObj = ex };
                // Storage failures are reported through the event and never rethrown, so
                // AddNewFiel returns normally even when nothing was saved.
                OnLocalStorageError(this, ee);
            }
        }

        /// <summary>
        /// Obtener datos de Fiel del usuario (Certificado Hash)
        /// </summary>
        /// <param name="RFC"></param>
        /// <returns></returns>
        public FielRow GetDataFiel(string RFC)
        {
            // A blank RFC returns null without raising any event. A null result can mean a blank
            // RFC, an RFC that was not found, or a storage error, and only the last one raises the
            // event.
            if (string.IsNullOrWhiteSpace(RFC))
                return null;

            try
            {
                // Ubicamos la fiel del cliente
                var response = _localStorage.GetData(RFC);

                // Si no se encontro la fiel regresamos null
                if (response == null) { return null; }
                else { return (response as object).ToType<FielRow>(typeof(FielRow)) as FielRow; }
            }
            catch (Exception ex)
            {
                // Lanzamos el evento error 
                ManagerErrorEventArgs ee = new ManagerErrorEventArgs() { Source = "LocalStorage", Error = ex.Message, ExecptionObj = ex };
                OnLocalStorageError(this, ee);
            }

            return null;
        }


        /// <summary>
        /// Actualizar datos por RFC
        /// </summary>
        /// <param name="fiel"></param>
        public void UpdateDataFiel(FielRow fiel)
        {
            // validamos los datos del certificado y llave
            ValidateRFCAndCertificate(fiel.Id, fiel.CertificateFullPath, fiel.KeyFullPath, fiel.Password);

            #region Validar contraseña
            // Almacenamos la contraseña (Cifrada/Desecrifrada)
            string encrPassword = string.Empty;
            // If Decrypt succeeds, the password is taken as already encrypted and stored
            // unchanged. If it throws, the value is treated as plain text and encrypted here.
            // Callers may therefore pass either form, and it is never encrypted twice.
            try
            {
                // Le hacemos desecrifrado de la contraseña
                EncryptAndDecrypt.Decrypt(fiel.Password);
            }
            catch (Exception)
            {
                // Regresamos esto para que se guarde el certificado
                encrPassword = EncryptAndDecrypt.Encrypt(fiel.Password);

                // Pasamos es nueva encriptado la constraseña
                fiel.Password = encrPassword;
            }
            #endregion

            // Errors from Update are not rethrown. Callers learn of a failed update only through
            // the LocalStorage error event.
            try
            {
                // Actualizamos la fiel del cliente
                _localStorage.Update(fiel);
            }
            catch (Exception ex)
            {
                // Lanzamos el evento error 
                ManagerErrorEventArgs ee = new ManagerErrorEventArgs() { Source = "LocalStorage", Error = ex.Message, ExecptionObj = ex };
                OnLocalStorageError(this, ee);
            }
        }

        /// <summary>
        /// Eliminar Fiel del usuario
        /// </summary>
        public void DeleteDataFiel(string RFC)
        {
            string encrPassword = string.Empty;
            // A blank RFC throws inside this try block, so it surfaces as a LocalStorage error
            // event rather than an exception to the caller.
            try
            {
                // Eliminamos el registro de la fiel
                if (string.IsNullOrWhiteSpace(RFC))
                    throw new Exception("RFC No Valido");

                _localStorage.Delete(RFC);

                // The comparison ignores case, so deleting "abc" also clears RfcForDownloads set
                // to "ABC". It is reached only after Delete returns, so a failed delete leaves
                // RfcForDownloads unchanged.
                if (RFC?.ToLower() == RfcForDownloads?.ToLower())
                    RfcForDownloads = null;
            }
            catch (Exception ex)
            {
                // Lanzamos el evento error 
                ManagerErrorEventArgs ee = new ManagerErrorEventArgs() { Source = "LocalStorage", Error = ex.Message, ExecptionObj = ex };
                OnLocalStorageError(this, ee);
            }
        }

        /// <summary>
        /// Obtener todal la encabezados del usuario
        /// </summary>
        /// <returns></returns>
        public List<FielRow> GetAllUserData()
        {
            // Creamos la lista
            List<FielRow> headers = new List<FielRow>();

            // If a conversion fails partway through, the rows added so far are still returned, and
            // the error is reported through the event.
            try
            {
                // Obtenemos el resultado
                var items = _localStorage.GetAllData();

                // Nos recorremos todos los archivos
                foreach (object item in items)
                {
                    headers.Add((item as object).ToType<FielRow>(typeof(FielRow)) as FielRow);
                }
            }
            catch (Exception ex)
            {
                // Lanzamos el evento error 
                ManagerErrorEventArgs ee = new ManagerErrorEventArgs() { Source = "LocalStorage", Error = ex.Message, ExecptionObj = ex };
                OnLocalStorageError(this, ee);
            }

            return headers;
        }
        #endregion

        #region Request
        /// <summary>
        /// Obtenemos un nuevo Id un nuevo
        /// </summary>
        /// <returns></returns>
        public int GetNewId()
        {
            // Ids come from the request store, not from the fiel store.
            return _LocalStorageRequest.CreateNextId();
        }

        /// <summary>
        /// Agregar nueva solicitud
        /// </summary>
        /// <param name="data"></param>
        public void AddNewRequest(string data)
        {
            try
            {
                // Mandamos el nuevo elemento a guardar
                _LocalStorageRequest.Save(data);
            }
            catch (Exception ex)
            {
                ManagerErrorEventArgs ee = new ManagerErrorEventArgs() { Source = "LocalStorage", Error = ex.Message, ExecptionObj = ex };
                // Save errors are not rethrown; a failed save is visible only through the
                // LocalStorage error event.
                OnLocalStorageError(this, ee);
            }
        }

        /// <summary>
        /// Agregar nueva solicitud
        /// </summary>
        /// <param name="data"></param>
        public void AddNewRequestByDynamic(dynamic data)
        {
            try
            {
                // Mandamos el nuevo elemento a guardar
                _LocalStorageRequest.Save(data);
            }
            catch (Exception ex)
            {
                ManagerErrorEventArgs ee = new ManagerErrorEventArgs()
                {
                    Source = "LocalStorage",
                    Error = ex.Message,
                    ExecptionObj = ex
                };
                // The dynamic argument is resolved at runtime, so an argument type that matches no
                // Save overload fails here and is reported through the event, not at compile time.
                OnLocalStorageError(this, ee);
            }
        }

        /// <summary>
        /// Obtener datos de Request del usuario por el id
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public RequestRow GetDataRequest(string Id)
        {
            string response = string.Empty;
            // A failed lookup or conversion is reported through the event, and null is returned.
            try
            {
                // Ubicamos la solicitud (request)
                response = _LocalStorageRequest.GetData(Id);

                // Convertimos la respuesta a la solicitud
                return (response as object).ToType<RequestRow>(typeof(RequestRow)) as RequestRow;
            }
            catch (Exception ex)
            {
                // Lanzamos el evento error 
                ManagerErrorEventArgs ee = new ManagerErrorEventArgs() { Source = "LocalStorage", Error = ex.Message, ExecptionObj = ex };
                OnLocalStorageError(this, ee);
            }

            return null;
        }


        /// <summary>
        /// Actualizar datos por Id del request
        /// </summary>
        /// <param name="data"></param>
        public void UpdateDataRequest(dynamic data)
        {
            try
            {
                // Actualizamos el request del cliente
                _LocalStorageRequest.Update(data);
            }
            catch (Exception ex)
            {
                // Lanzamos el evento error 
                ManagerErrorEventArgs ee = new ManagerErrorEventArgs() { Source = "LocalStorage", Error = ex.Message, ExecptionObj = ex };
                // The dynamic argument is resolved at runtime; a failure to bind or update is
                // reported through the event only.
                OnLocalStorageError(this, ee);
            }
        }

        /// <summary>
        /// Eliminar datos por id del request
        /// </summary>
        /// <param name="Id"></param>
        public void DeleteDataRequest(string Id)
        {
            try
            {
                // Eliminamos el request del cliente
                _LocalStorageRequest.Delete(Id);
            }
            catch (Exception ex)
            {
                // Lanzamos el evento error 
                ManagerErrorEventArgs ee = new ManagerErrorEventArgs() { Source = "LocalStorage", Error = ex.Message, ExecptionObj = ex };
                // A failed delete is reported through the event only and is not rethrown.
                OnLocalStorageError(this, ee);
            }
        }
        #endregion
        #endregion

        #region Services - SAT

        #region Request
        /// <summary>
        /// Send request to certificate in SAT System
        /// </summary>
        /// <param name="requestParams">Request parameters</param>
        /// <returns></returns>
        public CFDIResponseParam SendRequest(RequestServiceParameters requestParams)
        {
            var response = new CFDIResponseParam();

            try
            {
                var service = new CFDISATPlatformService();
                // If the service throws an AggregateException, it is passed to ManageException and
                // the response is returned without an OperationID. Any other exception propagates
                // unchanged.
                var operationId = service.SendCertificateRequest(requestParams);

                response.OperationID = operationId;
            }
            catch (AggregateException ex)
            {
                ManageException(ex);
            }
            catch
            {
                throw;
            }

            return response;
        }

        /// <summary>
        /// Send polling request
        /// </summary>
        /// <param name="pollingParams"></param>
        /// <returns></returns>
        public PollingResponse SendPolling(string pollingParams)
        {
            // The response is returned as created here; nothing from Polling is copied into it.
            var response = new PollingResponse();

            // Here every exception is reported through ServicesErrorEventHandler and never thrown,
            // unlike the other service calls, which rethrow anything that is not an
            // AggregateException.
            try
            {
                // Sent Polling
                var cfdiWebService = new WSSATCFDI();
                cfdiWebService.Polling(pollingParams);
            }
            catch (Exception ex)
            {
                // Send Exception
                var ee = new ManagerErrorEventArgs()
                {
                    Source = "ServiceInvoke",
                    Error = ex.Message,
                    ExecptionObj = ex
                };
                OnServicesError(this, ee);
            }

            return response;
        }

        /// <summary>
        /// Send download request
        /// </summary>
        /// <returns></returns>
        public List<Metadata> DownloadRequest(CfdiDownloadDto request, Action<long> refreshAction)
        {
            var response = new List<Metadata>();

            try
            {
                var service = new CFDISATPlatformService();
                // On an AggregateException the empty list created above is returned after
                // ManageException runs. Other exceptions propagate.
                response = service.SendDownloadRequest(request, refreshAction);
            }
            catch (AggregateException ex)
            {
                ManageException(ex);
            }
            catch
            {
                throw;
            }

            return response;
        }


        /// <summary>
        /// Obtenemos el estatus de la solicitud
        /// </summary>
        /// <returns></returns>
        public IEnumerable<StatusResponseItem> GetStatus(StatusRequest request)
        {
            IEnumerable<StatusResponseItem> response = null;

            try
            {
                var service = new CFDISATPlatformService();
                // On an AggregateException, null is returned after ManageException runs, not an
                // empty sequence. Callers must check for null before enumerating.
                response = service.GetStatus(request);
            }
            catch (AggregateException ex)
            {
                ManageException(ex);
            }
            catch
            {
                throw;
            }

            return response;
        }

        /// <summary>
        /// Iniciar polling
        /// </summary>
        /// <param name="interval"></param>
        public void StartPolling(int interval)
        {

        }

        #endregion
        #endregion

        #region Event Local Storage - GESTION DE ARCHIVOS
        public event EventHandler<ManagerErrorEventArgs> LocalStorageErrorEventHandler;
        public void OnLocalStorageError(object sender, ManagerErrorEventArgs e)
        {
            // Raising the event with no subscribers does nothing, so storage errors caught by the
            // methods above are lost silently unless a handler is attached.
            if (LocalStorageErrorEventHandler != null)
                LocalStorageErrorEventHandler(sender, e);
        }
        #endregion

        #region Event Services Send - MANEJO DE SERVICIOS
        public event EventHandler<ManagerErrorEventArgs> ServicesErrorEventHandler;
        public void OnServicesError(object sender, ManagerErrorEventArgs e)
        {
            // With no subscribers, service errors from SendPolling are dropped silently.
            ServicesErrorEventHandler?.Invoke(sender, e);
        }

        #endregion

        #region Validation RFC
        /// <summary>
        /// Validar la informacion de la Fiel y del usuario
        /// </summary>
        /// <param name="rfc">rfc del usuario</param>
        /// <param name="CertPath">ruta del certificado</param>
        /// <param name="KeyPath">ruta de la llave .key</param>
        /// <param name="password">contraseña</param>
        public void ValidateRFCAndCertificate(string rfc, string CertPath, string KeyPath, string password)
        {
            // Obtenemos contenido del certificado
            byte[] certificateFileContent = File.ReadAllBytes(CertPath);

            // Obtenemos contenido del archivo key
            byte[] keyFileContent = File.ReadAllBytes(KeyPath);

            // Validamos rfc, existencia de la fiel, y que no se encuentre ya en la bd
            ValidateRFCAndCertificateBytes(rfc, certificateFileContent, keyFileContent, password);
        }
        #endregion
    }
}
