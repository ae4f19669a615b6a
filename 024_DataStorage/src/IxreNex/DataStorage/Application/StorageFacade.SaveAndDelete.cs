/*
 * Saves and deletes companies, FIEL records, ADDList items and scrape requests, and deletes the
 * data linked to one download, by forwarding each call to the matching repository field. Each save
 * method rejects null input, converts the legacy model into its new entity with
 * MigrationMapper.ToNewModel and then inserts it. Each delete method passes its keys straight
 * through. Every method times itself with a Stopwatch and calls LogTrace with its name, a key and
 * the elapsed milliseconds. The trace is written only after the repository call returns, so an
 * exception skips it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IxreNex.DataStorage.Domain;
using IxreNex.DataStorage.Domain.Entites;
using IxreNex.Models.Storage.Data;

namespace IxreNex.DataStorage.Application
{
    /// <summary>
    /// Fachada principal para la gestión de almacenamiento de IxreNex
    /// Orquesta todos los repositorios y proporciona un punto único de entrada
    /// </summary>
    public partial class StorageFacade : IStorageFacade, IDisposable
    {
        #region Métodos Globales

        /// <summary>
        /// Inicializa todas las bases de datos maestras necesarias
        /// </summary>
        public async Task EnsureMasterDatabaseAsync(CancellationToken cancellationToken = default)
        {
            var sw = Stopwatch.StartNew();
            // The trace key is the fixed label "MASTER" rather than a per-database identifier.
            await _dbFactory.EnsureMasterDatabaseAsync(cancellationToken);
            LogTrace("EnsureMasterDatabaseAsync", "MASTER", sw.ElapsedMilliseconds);
        }

        #endregion

        #region Métodos de Empresas
        /// <summary>
        /// Guarda o actualiza una empresa
        /// </summary>
        public async Task GuardarEmpresaAsync(CompaniesData oldEmpresa, CancellationToken cancellationToken = default)
        {
            var sw = Stopwatch.StartNew();
            // The null check runs before mapping, so a null argument throws ArgumentNullException
            // with no insert and no trace.
            if (oldEmpresa == null) throw new ArgumentNullException(nameof(oldEmpresa));

            CompanyEntity newEmpresa = MigrationMapper.ToNewModel(oldEmpresa);

            // The trace below uses the RFC from the legacy object, not from the mapped entity.
            await _companies.InsertarAsync(newEmpresa, cancellationToken);
            LogTrace("GuardarEmpresaAsync", oldEmpresa.RFC, sw.ElapsedMilliseconds);
        }

        public async Task GuardarEmpresasMasivoAsync(IEnumerable<CompaniesData> empresas, CancellationToken cancellationToken = default)
        {
            var sw = Stopwatch.StartNew();
            if (empresas == null) throw new ArgumentNullException(nameof(empresas));

            // ToList runs the mapper on every element before any insert, so a mapping exception
            // leaves nothing inserted by this call.
            List<CompanyEntity> newEmpresas = empresas.Select(MigrationMapper.ToNewModel).ToList();

            // An empty sequence skips both the repository call and the trace, so nothing is logged
            // for an empty batch.
            if (newEmpresas.Any())
            {
                // The repository decides how the list is split into batches; this method sees only
                // the overall elapsed time.
                await _companies.InsertarEnBatchesAsync(newEmpresas, cancellationToken);
                LogTrace("GuardarEmpresasMasivoAsync", "MASIVO", sw.ElapsedMilliseconds);
            }
        }

        public async Task EliminarEmpresaAsync(Guid companyGuid, CancellationToken cancellationToken = default)
        {
            var sw = Stopwatch.StartNew();
            // No argument check is made here, so Guid.Empty is passed on to the repository as is.
            await _companies.EliminarFisicoAsync(companyGuid, cancellationToken);
            LogTrace("EliminarEmpresaAsync", companyGuid.ToString(), sw.ElapsedMilliseconds);
        }

        #endregion

        #region Métodos de Descargas

        /// <summary>
        /// Deletes the documents linked to one download, scoped by RFC, company and download GUID;
        /// the trace uses the repository method name, which this method shares.
        /// </summary>
        public async Task EliminarDocumentosPorDownloadGuidAsync(string rfc, Guid companyGuid, Guid downloadGuid, CancellationToken cancellationToken = default)
        {
            var sw = Stopwatch.StartNew();
            await _downloads.EliminarDocumentosPorDownloadGuidAsync(rfc, companyGuid, downloadGuid, cancellationToken);
            LogTrace("EliminarDocumentosPorDownloadGuidAsync", rfc, sw.ElapsedMilliseconds);
        }

        public async Task EliminarPaquetesPorDownloadGuidAsync(string rfc, Guid companyGuid, Guid downloadGuid, CancellationToken cancellationToken = default)
        {
            var sw = Stopwatch.StartNew();
            // This deletes packages through the package repository using the same RFC, company and
            // download key as the document deletion above.
            await _paquetes.EliminarPaquetesPorDownloadGuidAsync(rfc, companyGuid, downloadGuid, cancellationToken);
            LogTrace("EliminarPaquetesPorDownloadGuidAsync", rfc, sw.ElapsedMilliseconds);
        }

        public async Task EliminarSolicitudAsync(string rfc, Guid companyGuid, Guid downloadGuid, CancellationToken cancellationToken = default)
        {
            var sw = Stopwatch.StartNew();
            // The document, package and request deletions are separate calls on different
            // repositories. Nothing here groups them or sets their order, so any sequence or retry
            // is up to the caller.
            await _solicitudes.EliminarSolicitudAsync(rfc, companyGuid, downloadGuid, cancellationToken);
            LogTrace("EliminarSolicitudAsync", rfc, sw.ElapsedMilliseconds);
        }
        #endregion

        #region Métodos FIEL

        public async Task GuardarFielAsync(FielRow oldFiel, CancellationToken cancellationToken = default)
        {
            var sw = Stopwatch.StartNew();
            // As with companies, a null record throws before mapping, so no FIEL entity is created
            // or inserted.
            if (oldFiel == null) throw new ArgumentNullException(nameof(oldFiel));

            FielEntity newFiel = MigrationMapper.ToNewModel(oldFiel);

            await _fiel.InsertarAsync(newFiel, cancellationToken);
            LogTrace("GuardarFielAsync", oldFiel.RFC, sw.ElapsedMilliseconds);
        }

        public async Task EliminarFielAsync(Guid companyGuid, CancellationToken cancellationToken = default)
        {
            var sw = Stopwatch.StartNew();
            // FIEL records are deleted by company GUID alone, unlike the download deletions, which
            // also take an RFC.
            await _fiel.EliminarAsync(companyGuid, cancellationToken);
            LogTrace("EliminarFielAsync", companyGuid.ToString(), sw.ElapsedMilliseconds);
        }

        #endregion

        #region Métodos ADDList

        public async Task GuardarADDListItemAsync(ADDList oldItem, CancellationToken cancellationToken = default)
        {
            var sw = Stopwatch.StartNew();
            if (oldItem == null) throw new ArgumentNullException(nameof(oldItem));

            ADDListEntity newItem = MigrationMapper.ToNewModel(oldItem);

            // The trace key is the item's RFC, taken from the legacy ADDList object.
            await _addList.InsertarAsync(newItem, cancellationToken);
            LogTrace("GuardarADDListItemAsync", oldItem.RFC, sw.ElapsedMilliseconds);
        }

        #endregion

        #region Métodos ScrappRequests

        public async Task GuardarScrappRequestAsync(DownloadScrappRequest oldRequest, CancellationToken cancellationToken = default)
        {
            var sw = Stopwatch.StartNew();
            if (oldRequest == null) throw new ArgumentNullException(nameof(oldRequest));

            DownloadScrappRequestEntity newRequest = MigrationMapper.ToNewModel(oldRequest);

            await _scrappRequests.InsertarAsync(newRequest, cancellationToken);
            // The trace uses a fixed marker string as its key, so these entries cannot be traced
            // back to a specific request.
            LogTrace("GuardarScrappRequestAsync", "--:)--", sw.ElapsedMilliseconds);
        }

        public async Task EliminarScrappRequestAsync(int id, CancellationToken cancellationToken = default)
        {
            var sw = Stopwatch.StartNew();
            // Scrape requests are deleted by an integer id, which is also the trace key after
            // ToString.
            await _scrappRequests.EliminarAsync(id, cancellationToken);
            LogTrace("EliminarScrappRequestAsync", id.ToString(), sw.ElapsedMilliseconds);
        }

        #endregion
    }
}
