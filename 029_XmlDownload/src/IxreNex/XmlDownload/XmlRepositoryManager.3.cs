using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using IxreNex.Common;
using IxreNex.Models.Storage.Descargas;
using SyvaTec.Storage;

namespace IxreNex.XmlDownload
{
    public sealed partial class XmlRepositoryManager
    {
        #region Write Methods
        /// <summary>
        /// Asynchronously creates and initializes repositories for each company GUID that has an associated FIEL.
        /// </summary>
        /// <remarks>This method populates three repository collections—RequestRepo, PackageRepo, and
        /// DocumentRepo—for each company GUID returned by DataRepoManager.Instance.GetCompaniesGuidWithFIEL(). Each
        /// repository is keyed by the company GUID and initialized with a new instance. Any exceptions that occur during
        /// the initialization process are handled by the ExceptionManager.</remarks>
        /// <returns>A task that represents the asynchronous repository creation operation. The task completes when all
        /// repositories have been initialized.</returns>
        public async Task CreateRepos()
        {
            // A failure while listing companies or building a store is handed to the shared
            // handler; stores added before the failure stay in place.
            try
            {
                foreach (var guid in await DataRepoManager.Instance.GetCompaniesGuidWithFIEL().ConfigureAwait(false))
                {
                    // TryAdd leaves an existing entry in place, so calling CreateRepos again keeps
                    // stores already created and adds only new companies.
                    RequestRepo.TryAdd(guid, new DownloadReqDb(guid));
                    PackageRepo.TryAdd(guid, new DownloadReqPackagesDb(guid));
                    DocumentRepo.TryAdd(guid, new DownloadReqDocumentsDb(guid));
                }
            }
            catch (Exception ex)
            {
                ExceptionManager.ManageException(ex, "CreateRepos");
            }
        }

        /// <summary>
        /// Asynchronously deletes a document. The document is removed from the cache and its deletion from the
        /// repository is enqueued.
        /// </summary>
        /// <remarks>Nothing is done when the document's company is deleted.</remarks>
        /// <param name="document">The document to delete. The document's GuidCompany property determines the target repository.</param>
        /// <returns>A task that represents the asynchronous delete operation.</returns>
        public async Task DeleteDocument(DownloadReqDocument document)
        {
            try
            {
                // Deleted companies are skipped before anything else so their caches and stores
                // are never recreated by AddCompany.
                if (await DataRepoManager.Instance.CompanyIsDeleted(document.GuidCompany).ConfigureAwait(false))
                    return;

                // Either the store or the cache may be missing on its own, so both are checked
                // before AddCompany is called.
                if (!DocumentRepo.ContainsKey(document.GuidCompany)
                    || !DocumentCache.ContainsKey(document.GuidCompany))
                {
                    AddCompany(document.GuidCompany);
                }

                // When the company has no cache yet, an empty dictionary is stored and nothing
                // needs removing, since the document cannot be cached.
                DocumentCache.AddOrUpdate(
                    document.GuidCompany,
                    key =>
                    {
                        return new ConcurrentDictionary<Guid, DownloadReqDocument>();
                    },
                    (key, existing) =>
                    {
                        // Only the document with this Id leaves the company's cache; a missing Id
                        // is ignored, so repeated deletes of the same document are harmless here.
                        existing.TryRemove(document.Id, out _);
                        return existing;
                    }
                );

                // The delete runs later on the queue and indexes DocumentRepo directly, so the
                // AddCompany step above is what keeps this lookup from throwing for a company not
                // seen at startup.
                this.EnqueueTask(() => DocumentRepo[document.GuidCompany].Delete(document.Id));
            }
            catch (Exception ex)
            {
                // Errors are reported rather than thrown, so callers awaiting this task never see
                // a fault, even when the delete did not happen.
                ExceptionManager.ManageException(ex, "DeleteDocument");
            }
        }

        /// <summary>
        /// Asynchronously deletes the documents associated with a given download GUID from the repository.
        /// </summary>
        /// <remarks>The documents are removed from the cache at once; the deletion of the details from the
        /// repository is enqueued and executed later.</remarks>
        /// <param name="downloadGuid">The GUID of the download whose documents are to be deleted.</param>
        /// <param name="companyGuid">The GUID of the company whose repository contains the documents. This determines which repository will be
        /// targeted for the deletion operation.</param>
        /// <returns>A task that represents the asynchronous delete operation.</returns>
        public async Task DeleteDocumentByDownloadGuid(Guid downloadGuid, string companyGuid)
        {
            try
            {
                if (await DataRepoManager.Instance.CompanyIsDeleted(companyGuid).ConfigureAwait(false))
                    return;

                if (!DocumentRepo.ContainsKey(companyGuid) || !DocumentCache.ContainsKey(companyGuid))
                {
                    AddCompany(companyGuid);
                }

                // The cache is pruned only when it holds entries; the database delete below is
                // queued either way, so an empty or missing cache still reaches the store.
                if (DocumentCache.TryGetValue(companyGuid, out var documents)
                    && ((documents?.Count ?? 0) > 0)
                    && documents != null
                    )
                {
                    // Every cached document of this download is removed in one pass, matching
                    // DeleteDetails, which works on the whole download rather than one Id.
                    documents.TryRemoveWhere(document => document.DownloadGuid == downloadGuid, out var removed);
                }

                this.EnqueueTask(() => DocumentRepo[companyGuid].DeleteDetails(downloadGuid));
            }
            catch (Exception ex)
            {
                ExceptionManager.ManageException(ex, "DeleteDocumentByDownloadGuid");
            }
        }

        /// <summary>
        /// Asynchronously deletes a package from the repository. Ensures the package is removed from the cache and
        /// scheduled for deletion in the database.
        /// </summary>
        /// <remarks>The deletion operation from the repository is delayed using EnqueueTask.</remarks>
        /// <param name="package">The package to be deleted. The package's GuidCompany property determines the repository context for the
        /// operation.</param>
        /// <returns>A task that represents the asynchronous delete operation.</returns>
        public async Task DeletePackage(DownloadReqPackage package)
        {
            try
            {
                if (await DataRepoManager.Instance.CompanyIsDeleted(package.GuidCompany).ConfigureAwait(false))
                    return;

                if (!PackageRepo.ContainsKey(package.GuidCompany) || !PackageCache.ContainsKey(package.GuidCompany))
                {
                    AddCompany(package.GuidCompany);
                }

                PackageCache.AddOrUpdate(
                    package.GuidCompany,
                    key =>
                    {
                        // A company without a package cache gets an empty collection, so the later
                        // lookups by company find an entry.
                        return [];
                    },
                    (key, existing) =>
                    {
                        // The package cache is keyed by PackageIndex while the store deletes by
                        // Id, so both values must be set on the package passed in.
                        existing.TryRemove(package.PackageIndex, out var _);
                        return existing;
                    }
                );

                this.EnqueueTask(() => PackageRepo[package.GuidCompany].Delete(package.Id));
            }
            catch (Exception ex)
            {
                ExceptionManager.ManageException(ex, "DeletePackage");
            }
        }

        /// <summary>
        /// Asynchronously deletes the packages associated with the specified download GUID from the repository.
        /// </summary>
        /// <remarks>The packages are removed from the cache at once. The deletion operation from the repository
        /// is delayed using the EnqueueTask method.</remarks>
        /// <param name="downloadGuid">The GUID of the download whose associated packages are to be deleted.</param>
        /// <param name="companyGuid">The GUID of the company that owns the packages. This ensures the packages are deleted from the correct
        /// repository.</param>
        /// <returns>A task that represents the asynchronous delete operation.</returns>
        public async Task DeletePackageByDownloadGuid(Guid downloadGuid, string companyGuid)
        {
            try
            {
                if (await DataRepoManager.Instance.CompanyIsDeleted(companyGuid).ConfigureAwait(false))
                    return;

                if (!PackageRepo.ContainsKey(companyGuid) || !PackageCache.ContainsKey(companyGuid))
                {
                    AddCompany(companyGuid);
                }

                // An empty cache skips the scan; the queued DeleteDetails still removes the
                // download's packages from the store.
                if (PackageCache.TryGetValue(companyGuid, out var packages)
                    && (packages.Count > 0)
                    )
                {
                    packages.TryRemoveWhere(package => package.DownloadGuid == downloadGuid, out var removed);
                }

                // As with documents, the store lookup happens when the queued task runs, relying
                // on AddCompany having registered the company.
                this.EnqueueTask(() => PackageRepo[companyGuid].DeleteDetails(downloadGuid));
            }
            catch (Exception ex)
            {
                ExceptionManager.ManageException(ex, "DeletePackageByDownloadGuid");
            }
        }
        #endregion
    }
}
