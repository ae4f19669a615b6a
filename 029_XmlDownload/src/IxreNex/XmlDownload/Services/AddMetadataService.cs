using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using IxreNex.Abstractions.Orchestrator;
using IxreNex.ADD;
using IxreNex.DataStorage.Application;
using IxreNex.Models.Storage.Descargas;

namespace IxreNex.XmlDownload.Services
{
    /// <summary>
    /// Objetivo: envolver XmlQueueUpdateADD para modificar los metadatos de los documentos descargados
    /// </summary>
    /// <remarks>
    /// Lógica (asíncrona):
    /// 1.Este servicio del ADD es un envoltorio a XmlQueueUpdateADD
    /// 2.Itera los objetos IxreNex.Models.Storage.Descargas.DownloadReqDocument
    /// 3.Por cada uno de ellos se actualizan la referencia, el responsable, el proceso y las observaciones
    /// 4.Se marca en la cola del ADD para solicitar la modificación de los metadatos de los documentos respectivos
    /// </remarks>
    internal class AddMetadataService : IAddMetadataService
    {
        private readonly IStorageFacade _storageFacade;
        private readonly IStorageQueryFacade _storageQueryFacade;
        private readonly IProcessManager _processManager;
        private readonly Func<IADDManager> _addManagerResolver;

        public AddMetadataService(
            IStorageFacade storageFacade,
            IStorageQueryFacade storageQueryFacade,
            IProcessManager processManager,
            Func<IADDManager> addManagerResolver)
        {
            // Each dependency is checked when the service is built, so a missing one fails at
            // construction rather than on first use.
            _storageFacade = storageFacade ?? throw new ArgumentNullException(nameof(storageFacade));
            _storageQueryFacade = storageQueryFacade ?? throw new ArgumentNullException(nameof(storageQueryFacade));
            _processManager = processManager ?? throw new ArgumentNullException(nameof(processManager));
            _addManagerResolver = addManagerResolver ?? throw new ArgumentNullException(nameof(addManagerResolver));
        }

        /// <summary>Actualiza los metadatos de todos los documentos indicados con los de la respuesta.</summary>
        /// <param name="detailUuids">Documentos a actualizar.</param>
        /// <param name="response">Documento con los metadatos a copiar.</param>
        /// <returns>Tarea asíncrona.</returns>
        public async Task UpdateAddMetadata(List<DownloadReqDocument> detailUuids, DownloadReqDocument response)
        {
            // The company is looked up once before the loop, so every document uses the same RFC.
            var empresa = await _storageQueryFacade.ObtenerEmpresaPorGuidAsync(response.GuidCompany);

            // Each document's copy and save runs as its own Task.Run, so the saves go to storage
            // concurrently and finish in no particular order. An empty list finishes at once
            // without saving anything.
            var tasks = detailUuids.Select(Doc => Task.Run(async () =>
            {
                Doc.Referencia = response.Referencia;
                Doc.Responsable = response.Responsable;
                Doc.Proceso = response.Proceso;
                Doc.Observaciones = response.Observaciones;
                // The RFC comes from the company of the response document, but the GUID passed is
                // each document's own. The null-forgiving operator makes a company that was not
                // found fail here at run time rather than earlier.
                await _storageFacade.ActualizarDocumentoMetadataAsync(empresa!.RFC, Doc.GuidCompany, Doc.Id,
                                                                    Doc.Referencia, Doc.Responsable, Doc.Proceso, Doc.Observaciones
                                                                );
            }));

            // WhenAll waits for every save before finishing. If any save fails, the awaited task
            // throws the first failure, while the other saves still run to completion.
            await Task.WhenAll(tasks);
        }

        public async Task ModificaMetadata(Guid CompanyGuid, Guid? DocAdd, DownloadReqDocument DocDat)
        {
        }

        /// <summary>Solicita al ADD la modificación de los metadatos de los documentos indicados.</summary>
        /// <param name="CompanyGuid">Identificador único de la empresa (GUID).</param>
        /// <param name="Docs"> Lista de los documentos a actualizar.</param>
        /// <param name="DocDat">Información de los metadatos a aplicar.</param>
        public async Task ModificaMetadataMasivo(Guid CompanyGuid, List<Guid> Docs, DownloadReqDocument DocDat)
        {
            // Reglas:
            // 1.Obtener el administrador del ADD
            // 2.Enviar a la cola del ADD los documentos y metadatos para su procesamiento
            IADDManager? addManager = _addManagerResolver();

            // Proceso de modificación de metadatos por documento
            if (addManager is not null)
            {
                XmlQueueUpdateADD xmlQueueADD = new(CompanyGuid.ToString(), addManager.SaciUri, _processManager);
                // This call is not awaited, so the method returns as soon as the request has been
                // queued.
                xmlQueueADD.ModificaMetadata(Docs, DocDat);
            }
        }

        /// <summary>Obtiene la relación de respuestas para las actualizaciones del ADD.</summary>
        /// <param name="CompanyGuid">Identificador único de la empresa (GUID).</param>
        /// <returns>Lista de respuestas sin duplicados.</returns>
        public async Task<List<string>> GetListResp(Guid CompanyGuid)
        {
            List<string> lstResponses = [];

            // When the resolver returns null, the method returns an empty list and does not query
            // the queue.
            IADDManager? addManager = _addManagerResolver();

            if (addManager is not null)
            {
                XmlQueueUpdateADD xqADD = new(CompanyGuid.ToString(), addManager.SaciUri, _processManager);
                List<string> lstResponsesOrigin = xqADD.GetListResp();

                if (lstResponsesOrigin.Any())
                {
                    // Items are trimmed before the distinct step, so "ABC " and "abc" count as one
                    // response. The first spelling seen is kept, and the original order is
                    // preserved.
                    var distinctResponses = lstResponsesOrigin
                        .Select((string rep) => rep.Trim())                          // Trim de cada elemento
                        .Distinct(StringComparer.OrdinalIgnoreCase)                  // Distinct sobre strings
                        .ToList();

                    lstResponses.AddRange(distinctResponses);
                }
            }

            return lstResponses;
        }
    }
}
