/*
 * Tests the storage's write facade and read facade on real SQLite files, in a folder that
 * StorageTestStore creates for each test and removes through using. SavedCompany stores a company
 * in the master database. SavedRequest adds a January to March request with one issued and one
 * received package in the company's own database. Document builds a downloaded issued document for
 * a package. Each test writes through Storage and checks through Query or the repository, so both
 * the writing SQL and the reading mapping are covered. Several tests also check rules the storage
 * keeps: foreign keys and cascades, rollback of a half-created request, counters that never drop
 * below zero, duplicate documents stored once and documents held in the ADD send state.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using IxreNex.Models;
using IxreNex.Models.Storage.Data;
using IxreNex.Models.Storage.Descargas;
using Xunit;

namespace IxreNex.Tests
{
    /// <summary>
    /// The jobs of the storage (024) through IStorageFacade (writes) and IStorageQueryFacade
    /// (reads), against real SQLite files in a temporary folder.
    /// </summary>
    public class StorageTests
    {
        /// <summary>
        /// The row comes from StorageTestStore.Company. The same object is returned, so tests can
        /// change it and pass it to the update setters.
        /// </summary>
        private static async Task<CompaniesData> SavedCompany(StorageTestStore store, string rfc)
        {
            var company = StorageTestStore.Company(rfc);
            await store.Storage.GuardarEmpresaAsync(company);
            return company;
        }

        private static async Task<(CompaniesData Company, DownloadRequest Request, DownloadReqPackage Issued, DownloadReqPackage Received)> SavedRequest(StorageTestStore store, string rfc)
        {
            var company = await SavedCompany(store, rfc);
            // Both sides are on, so two packages are created with the request. The request and
            // both packages come back with their ids set.
            var (request, issued, received) = await store.Storage.CrearSolicitudConPaquetesAsync(new DownloadRequest
            {
                Rfc = rfc,
                GuidCompany = company.CompanyGuid,
                FechaInicial = new DateTime(2024, 1, 1),
                FechaFinal = new DateTime(2024, 3, 31),
                IncluyeEmitidos = true,
                IncluyeRecibidos = true,
                Directorio = "descargas"
            });
            return (company, request, issued, received);
        }

        /// <summary>
        /// Monto is given in display form so the tests can check how it is normalised on insert.
        /// Each call draws a new Uuid, and every document built here is issued and already
        /// downloaded.
        /// </summary>
        private static DownloadReqDocument Document(DownloadReqPackage package, string rfcEmisor, DateTime fecha) => new DownloadReqDocument
        {
            Uuid = Guid.NewGuid(),
            DownloadGuid = package.DownloadGuid,
            PackageId = package.Id,
            GuidCompany = package.GuidCompany,
            RfcEmisor = rfcEmisor,
            NombreEmisor = "Emisor " + rfcEmisor,
            RfcReceptor = "BBB010101BBB",
            FechaEmision = fecha,
            FechaCertificacionSat = fecha,
            Monto = "$1,500.5",
            EfectoComprobante = "I",
            Estatus = "Vigente",
            EstatusDescarga = ECFDIDownloadStatus.DESCARGADO,
            DirectorioArchivo = "descargas/" + rfcEmisor + ".xml",
            EsEmitidos = true
        };

        [Fact]
        public async Task CompanyCatalogue_SaveUpdateListAndDelete()
        {
            using var store = new StorageTestStore();
            // The master database exists as soon as the store is built, before any company is
            // saved.
            Assert.True(File.Exists(Path.Combine(store.BasePath, "Master.db")));

            var company = await SavedCompany(store, "AAA010101AAA");
            var other = await SavedCompany(store, "CCC010101CCC");

            company.Alias = "Principal";
            company.EsFavorita = true;
            company.DSLID = Guid.NewGuid();
            await store.Storage.ActualizarEmpresaAsync(company);
            other.EsActiva = false;
            await store.Storage.ActualizarEmpresaAsync(other);
            // The FIEL flag has its own setter. The read below must see it together with the alias
            // and favourite flag from the full update.
            await store.Storage.ActualizarTieneFIELAsync(company.CompanyGuid, true);

            var read = await store.Query.ObtenerEmpresaPorGuidAsync(company.CompanyGuid);
            Assert.Equal("Principal", read.Alias);
            Assert.True(read.EsFavorita && read.TieneFIEL && read.EsActiva);
            Assert.Equal(new DateTime(2024, 1, 2, 3, 4, 5), read.FechaCreacion);
            Assert.Equal(company.CompanyGuid, (await store.Query.ObtenerEmpresaPorDSLIDAsync(company.DSLID.Value)).CompanyGuid);
            Assert.Equal(company.CompanyGuid, (await store.Query.ObtenerEmpresaPorRFCAsync("AAA010101AAA")).CompanyGuid);
            Assert.Equal(2, (await store.Query.ObtenerTodasEmpresasAsync()).Count());
            // Only the first company is listed, since the second was made inactive through the
            // full update.
            Assert.Equal(new[] { company.CompanyGuid }, (await store.Query.ObtenerEmpresasActivasAsync()).Select(c => c.CompanyGuid));
            // The RFC given in lower case must still meet the stored upper-case one, so the check
            // answers false.
            Assert.False(await store.Query.ValidateCompanyUniquenessAsync("aaa010101aaa", "EMPRESA DE PRUEBA"));

            // Deleting removes the row itself, so the existence check and the lookup both report
            // nothing.
            await store.Storage.EliminarEmpresaAsync(other.CompanyGuid);
            Assert.False(await store.Query.ExisteEmpresaAsync(other.CompanyGuid));
            Assert.Null(await store.Query.ObtenerEmpresaPorGuidAsync(other.CompanyGuid));
        }

        [Fact]
        public async Task CompanyBookkeeping_FielStatusVoteSchemaAndCheckpoint()
        {
            using var store = new StorageTestStore();
            var company = await SavedCompany(store, "AAA010101AAA");
            var other = await SavedCompany(store, "CCC010101CCC");

            // The status strings are stored as given, markup included. The single setter and the
            // bulk setter reach the same column.
            await store.Storage.ActualizarEstatusFielEmpresaAsync(company.CompanyGuid, "<span>Vigente</span>");
            await store.Storage.ActualizarEstatusFielBulkAsync(new List<(Guid, string)> { (other.CompanyGuid, "<span>Vencida</span>") });
            await store.Storage.ActualizarVotoFielAsync(company.CompanyGuid, "INVALIDA");
            await store.Storage.ActualizarSchemaVersionAsync(company.CompanyGuid, "4.0.1");
            // Two increments must read back as 2.
            await store.Storage.IncrementarSchemaUpdateAttemptsAsync(company.CompanyGuid);
            await store.Storage.IncrementarSchemaUpdateAttemptsAsync(company.CompanyGuid);
            // The checkpoint arguments land in DocumentosMigrados (120) and MigracionIntentos (3).
            await store.Storage.ActualizarCheckpointMigracionAsync(company.CompanyGuid, 120, 3);

            var read = await store.Query.ObtenerEmpresaPorGuidAsync(company.CompanyGuid);
            Assert.Equal("<span>Vigente</span>", read.UltimoEstatusFiel);
            Assert.NotNull(read.FechaUltimoEstatusFiel);
            Assert.Equal("<span>Vencida</span>", (await store.Query.ObtenerEmpresaPorGuidAsync(other.CompanyGuid)).UltimoEstatusFiel);
            Assert.Equal("INVALIDA", read.VotoFielInvalida);
            // Only the company with a vote is listed, as a (guid, vote) pair. The other company
            // has none.
            Assert.Equal(new[] { (company.CompanyGuid, "INVALIDA") }, await store.Storage.ObtenerEmpresasConVotoFielAsync());
            Assert.Equal("4.0.1", read.AddSchemaVersion);
            Assert.Equal(2, read.SchemaUpdateAttempts);
            Assert.Equal(120, read.DocumentosMigrados);
            Assert.Equal(3, read.MigracionIntentos);

            // The reset clears the schema version and the attempt counter together.
            await store.Storage.ResetSchemaValidationAsync(company.CompanyGuid);
            read = await store.Query.ObtenerEmpresaPorGuidAsync(company.CompanyGuid);
            Assert.Null(read.AddSchemaVersion);
            Assert.Equal(0, read.SchemaUpdateAttempts);
        }

        [Fact]
        public async Task Fiel_SaveUpdateReadAndDelete()
        {
            using var store = new StorageTestStore();
            var company = await SavedCompany(store, "AAA010101AAA");

            await store.Storage.GuardarFielAsync(new FielRow
            {
                CompanyGuid = company.CompanyGuid,
                RFC = "AAA010101AAA",
                CertificateName = "aaa.cer",
                KeyName = "aaa.key",
                Password = "cifrada",
                FechaVencimiento = new DateTime(2027, 5, 1)
            });
            // Saving a FIEL also creates the company's own database.
            Assert.True(File.Exists(store.Factory.GetCompanyDbPath("AAA010101AAA", company.CompanyGuid)));

            // A FIEL is listed as unconverted until AskedToConvert is set to 1 through the update
            // below.
            Assert.Equal(new[] { company.CompanyGuid }, (await store.Query.GetCompaniesWithUnconvertedFiel()).Select(c => c.CompanyGuid));

            var fiel = await store.Query.ObtenerFielPorCompanyGuidAsync(company.CompanyGuid);
            fiel.AskedToConvert = 1;
            fiel.KeyName = "nueva.key";
            // The update writes the new key name and the flag, and leaves the expiry date
            // unchanged.
            await store.Storage.ActualizarFielAsync(fiel);

            fiel = await store.Query.ObtenerFielPorCompanyGuidAsync(company.CompanyGuid);
            Assert.Equal("nueva.key", fiel.KeyName);
            Assert.Equal(new DateTime(2027, 5, 1), fiel.FechaVencimiento);
            Assert.Single(await store.Query.ObtenerTodasLasFielsAsync());
            Assert.Empty(await store.Query.GetCompaniesWithUnconvertedFiel());

            await store.Storage.EliminarFielAsync(company.CompanyGuid);
            Assert.Empty(await store.Query.ObtenerTodasLasFielsAsync());
        }

        [Fact]
        public async Task ForeignKeys_RefuseRowsWithoutTheirCompanyAndCascadeItsDelete()
        {
            using var store = new StorageTestStore();
            // Both rows point at a company Guid that was never saved.
            var fiel = new FielRow { CompanyGuid = Guid.NewGuid(), RFC = "ZZZ010101ZZZ", CertificateName = "z.cer" };
            var scrapp = new DownloadScrappRequest { CompanyGuid = fiel.CompanyGuid, Rfc = "ZZZ010101ZZZ", TotalSolicitudes = 1 };

            // The insert must fail with a constraint error, and the scrapp log insert likewise,
            // leaving no row behind.
            var ex = await Assert.ThrowsAsync<SQLiteException>(() => store.Storage.GuardarFielAsync(fiel));
            Assert.Equal(SQLiteErrorCode.Constraint, ex.ResultCode);
            await Assert.ThrowsAsync<SQLiteException>(() => store.Storage.GuardarScrappRequestAsync(scrapp));
            Assert.Empty(await store.Query.ObtenerTodasLasFielsAsync());

            var company = await SavedCompany(store, "ZZZ010101ZZZ");
            // The same objects, now linked to a saved company, insert without error.
            fiel.CompanyGuid = scrapp.CompanyGuid = company.CompanyGuid;
            await store.Storage.GuardarFielAsync(fiel);
            await store.Storage.GuardarScrappRequestAsync(scrapp);

            // Deleting the company cascades to its FIEL and to its scrapp log.
            await store.Storage.EliminarEmpresaAsync(company.CompanyGuid);
            Assert.Empty(await store.Query.ObtenerTodasLasFielsAsync());
            Assert.Empty(await store.Query.ObtenerTodasScrappRequestAsync());
        }

        [Fact]
        public async Task AddList_SaveAndRelinkRfc()
        {
            using var store = new StorageTestStore();
            var dslid = Guid.NewGuid();

            await store.Storage.GuardarADDListItemAsync(new ADDList { DSLID = dslid, RFC = "AAA010101AAA" });
            await store.Storage.GuardarADDListItemAsync(new ADDList { DSLID = Guid.NewGuid(), RFC = "CCC010101CCC" });
            // Relinks by DSLID, so only the first item's RFC changes and the second keeps
            // CCC010101CCC.
            await store.Storage.ActualizarADDListItemsAsync(dslid, "DDD010101DDD");

            var items = (await store.Query.ObtenerTodasADDListItemAsync()).ToList();
            Assert.Equal(2, items.Count);
            Assert.Equal("DDD010101DDD", items.Single(i => i.DSLID == dslid).RFC);
        }

        [Fact]
        public async Task ScrappLog_SaveUpdateReadLatestAndDelete()
        {
            using var store = new StorageTestStore();
            var company = await SavedCompany(store, "AAA010101AAA");

            await store.Storage.GuardarScrappRequestAsync(new DownloadScrappRequest
            {
                CompanyGuid = company.CompanyGuid, Rfc = "AAA010101AAA", Fecha = new DateTime(2024, 5, 1), UltimaSolicitud = new DateTime(2024, 5, 1, 8, 0, 0), TotalSolicitudes = 1
            });
            // The latest entry for the company is read, changed, and written back with its own Id.
            var latest = await store.Query.ObtenerUltimoScrappRequestAsync(company.CompanyGuid);
            latest.TotalSolicitudes = 4;
            latest.UltimaSolicitud = new DateTime(2024, 5, 1, 9, 30, 0);
            await store.Storage.ActualizarScrappRequestAsync(latest);

            latest = await store.Query.ObtenerUltimoScrappRequestAsync(company.CompanyGuid);
            Assert.Equal(4, latest.TotalSolicitudes);
            Assert.Equal(new DateTime(2024, 5, 1, 9, 30, 0), latest.UltimaSolicitud);

            // Deletion goes by row id. It was the only entry, so the list is empty afterwards.
            await store.Storage.EliminarScrappRequestAsync(latest.Id);
            Assert.Empty(await store.Query.ObtenerTodasScrappRequestAsync());
        }

        [Fact]
        public async Task DownloadRequest_CreateReadUpdateCancelAndCount()
        {
            using var store = new StorageTestStore();
            var (company, request, issued, received) = await SavedRequest(store, "AAA010101AAA");
            var rfc = company.RFC;

            // Positive ids show the request and both packages were inserted and got their keys
            // back.
            Assert.True(request.Id > 0 && issued.Id > 0 && received.Id > 0);
            // The request lives in the company's own database, at BasePath/<rfc>/storage_<guid in
            // N format>.db.
            Assert.True(File.Exists(Path.Combine(store.BasePath, rfc, $"storage_{company.CompanyGuid:N}.db")));
            var packages = (await store.Query.ObtenerPaquetesPorSolicitudAsync(rfc, company.CompanyGuid, request.DownloadGUID)).ToList();
            // Packages come back issued first, then received.
            Assert.Equal(new[] { true, false }, packages.Select(p => p.EsEmitidos));

            // One increment lists the company among those with pending work. The new request
            // itself counts as not terminal.
            await store.Storage.IncrementarPendientesEmpresaAsync(company.CompanyGuid, request.DownloadGUID, request.FechaSolicitud);
            Assert.Single(await store.Query.ObtenerEmpresasConPendientesAsync());
            Assert.Equal(1, await store.Storage.ContarSolicitudesNoTerminalesAsync(rfc, company.CompanyGuid));

            // The named arguments change only progress and total, so EstatusDescarga stays at
            // INICIO.
            await store.Storage.ActualizarCamposSolicitudAsync(rfc, company.CompanyGuid, request.DownloadGUID, progress: "METADATA", totalDocumentos: 9);
            await store.Storage.ActualizarErrorSolicitudAsync(rfc, company.CompanyGuid, request.DownloadGUID, "sin respuesta", new DateTime(2024, 4, 1));
            var read = await store.Query.ObtenerSolicitudPorGuidAsync(rfc, company.CompanyGuid, request.DownloadGUID);
            Assert.Equal("INICIO", read.EstatusDescarga);
            Assert.Equal(EDownloadProgress.METADATA, read.Progress);
            Assert.Equal(9, read.TotalDocumentos);
            Assert.Equal("sin respuesta", read.Error);
            // The latest FechaFinal among the company's requests, here the single request's 31
            // March.
            Assert.Equal(new DateTime(2024, 3, 31), await store.Query.ObtenerFechaMaximaFinalAsync(rfc, company.CompanyGuid));
            Assert.Equal(company.CompanyGuid, await store.Storage.GetCompanyGuidByDownloadGUIDAsync(request.DownloadGUID));

            // Cancelled: no longer pending, and the reconciliation brings the counter back to zero.
            await store.Storage.ActualizarEstadoSolicitudAsync(rfc, company.CompanyGuid, request.DownloadGUID, ((int)EDownloadProgress.CANCELADO).ToString());
            // The state is passed as the numeric code in text. CANCELADO is terminal, so the count
            // drops to 0, and ReconciliarPendientesAsync then brings the company's counter down to
            // match.
            Assert.Equal(0, await store.Storage.ContarSolicitudesNoTerminalesAsync(rfc, company.CompanyGuid));
            await store.Storage.ReconciliarPendientesAsync();
            Assert.Empty(await store.Query.ObtenerEmpresasConPendientesAsync());

            // Deleting the request takes its packages with it.
            await store.Storage.EliminarSolicitudAsync(rfc, company.CompanyGuid, request.DownloadGUID);
            // With no request left, no packages remain and the maximum final date is null.
            Assert.Empty(await store.Query.ObtenerTodosPaquetesPorEmpresaAsync(rfc, company.CompanyGuid));
            Assert.Null(await store.Query.ObtenerFechaMaximaFinalAsync(rfc, company.CompanyGuid));
        }

        [Fact]
        public async Task DownloadRequest_RefusesARequestWithNoSideAndACounterBelowZero()
        {
            using var store = new StorageTestStore();
            var company = await SavedCompany(store, "AAA010101AAA");

            // Neither IncluyeEmitidos nor IncluyeRecibidos is set, which must throw before
            // anything is stored.
            await Assert.ThrowsAsync<ArgumentException>(() => store.Storage.CrearSolicitudConPaquetesAsync(
                new DownloadRequest { Rfc = "AAA010101AAA", GuidCompany = company.CompanyGuid }));
            Assert.Empty(await store.Query.ObtenerSolicitudesPorEmpresaAsync("AAA010101AAA", company.CompanyGuid));

            // Decrementing a counter at 0 leaves it at 0 instead of going negative.
            await store.Storage.DecrementarPendientesEmpresaAsync(company.CompanyGuid);
            Assert.Equal(0, (await store.Query.ObtenerEmpresaPorGuidAsync(company.CompanyGuid)).TienePendientes);
        }

        [Fact]
        public async Task DownloadRequest_AFailedPackageInsertThrowsAndLeavesNoRequest()
        {
            using var store = new StorageTestStore();
            var (company, _, _, _) = await SavedRequest(store, "AAA010101AAA");
            var rfc = company.RFC;
            // The same path the storage uses for the company database, so the trigger lands in the
            // file it writes to.
            var dbPath = Path.Combine(store.BasePath, rfc, $"storage_{company.CompanyGuid:N}.db");

            // The database refuses one side's package, as a full disk or a locked file would.
            foreach (var side in new[] { "EsEmitidos", "EsRecibidos" })
            {
                // Each pass replaces the trigger, so only one side's package is refused at a time:
                // first the issued, then the received.
                using (var db = new SQLiteConnection("Data Source=" + dbPath))
                {
                    db.Open();
                    using var cmd = db.CreateCommand();
                    // RAISE(ABORT) makes the matching insert fail with an SQLiteException, as a
                    // real write error would.
                    cmd.CommandText = "DROP TRIGGER IF EXISTS RefusePackage; CREATE TRIGGER RefusePackage BEFORE INSERT ON DownloadReqPackage WHEN NEW." + side + " = 1 BEGIN SELECT RAISE(ABORT, 'disk full'); END;";
                    cmd.ExecuteNonQuery();
                }

                await Assert.ThrowsAsync<SQLiteException>(() => store.Storage.CrearSolicitudConPaquetesAsync(new DownloadRequest
                {
                    Rfc = rfc,
                    GuidCompany = company.CompanyGuid,
                    FechaInicial = new DateTime(2024, 4, 1),
                    FechaFinal = new DateTime(2024, 4, 30),
                    IncluyeEmitidos = true,
                    IncluyeRecibidos = true,
                    Directorio = "descargas"
                }));
                // Only the January to March request and its two packages remain. The April request
                // and any package already inserted for it were rolled back with the failure.
                Assert.Single(await store.Query.ObtenerSolicitudesPorEmpresaAsync(rfc, company.CompanyGuid));
                Assert.Equal(2, (await store.Query.ObtenerTodosPaquetesPorEmpresaAsync(rfc, company.CompanyGuid)).Count());
            }
        }

        [Fact]
        public async Task Packages_SingleFieldSettersAreReadBack()
        {
            using var store = new StorageTestStore();
            var (company, request, issued, _) = await SavedRequest(store, "AAA010101AAA");
            var rfc = company.RFC;
            var guid = company.CompanyGuid;
            var id = issued.Id;

            // Each setter writes one column of the issued package, and the asserts read them all
            // back in one row.
            await store.Storage.ActualizarSATMetadataRequestIdPaqueteAsync(rfc, guid, id, "meta-req");
            await store.Storage.ActualizarSATMetadataPackageIdPaqueteAsync(rfc, guid, id, "meta-pkg");
            await store.Storage.ActualizarSATMetadataCodigoSolicitudPaqueteAsync(rfc, guid, id, 5000);
            await store.Storage.ActualizarSATCfdiRequestIdPaqueteAsync(rfc, guid, id, "cfdi-req");
            await store.Storage.ActualizarSATCfdiPackageIdPaqueteAsync(rfc, guid, id, "cfdi-pkg");
            await store.Storage.ActualizarSATCfdiCodigoSolicitudPaqueteAsync(rfc, guid, id, 5002);
            await store.Storage.ActualizarPlatformRequestIdPaqueteAsync(rfc, guid, id, "plat-req");
            await store.Storage.ActualizarPlatformCodigoSolicitudPaqueteAsync(rfc, guid, id, 7);
            await store.Storage.ActualizarUsarScrappPaqueteAsync(rfc, guid, id, true);
            await store.Storage.ActualizarEsCfdiDescargadoPaqueteAsync(rfc, guid, id, true);
            await store.Storage.ActualizarMetadataRetryCountPaqueteAsync(rfc, guid, id, 2);
            await store.Storage.ActualizarMetadataScrappRetryCountPaqueteAsync(rfc, guid, id, 3);
            await store.Storage.ActualizarReintenarDespuesdePaqueteAsync(rfc, guid, id, new DateTime(2024, 6, 1, 10, 0, 0));
            await store.Storage.ActualizarUltimoIntentoPaqueteAsync(rfc, guid, id, new DateTime(2024, 6, 1, 9, 0, 0));
            await store.Storage.ActualizarEstatusDescargaPaqueteAsync(rfc, guid, id, (int)EDownloadProgress.CFDI);
            // Sets state COMPLETADO, total 10, completed 8 and the metadata-downloaded flag. The
            // next call overwrites completed with 10, and this state overrides the CFDI state set
            // just before.
            await store.Storage.SincronizarEstadoPaqueteAsync(rfc, guid, id, (int)EDownloadProgress.COMPLETADO, 10, 8, true);
            await store.Storage.ActualizarDocumentosCompletadosPaqueteAsync(rfc, guid, id, 10);

            var p = await store.Query.ObtenerPaquetePorIdAsync(rfc, guid, id);
            Assert.Equal(("meta-req", "meta-pkg", 5000), (p.SATMetadataRequestId, p.SATMetadataPackageId, p.SATMetadataCodigoSolicitud));
            // The CFDI request id written above is read back from SATCfdiDocumentId.
            Assert.Equal(("cfdi-req", "cfdi-pkg", 5002), (p.SATCfdiDocumentId, p.SATCfdiPackageId, p.SATCfdiCodigoSolicitud));
            Assert.Equal(("plat-req", (int?)7), (p.PlatformRequestId, p.PlatformCodigoSolicitud));
            Assert.True(p.UsarScrapp && p.CFDIDescargada && p.MetadataDescargada);
            Assert.Equal((2, 3), (p.MetadataRetryCount, p.MetadataScrappRetryCount));
            Assert.Equal(new DateTime(2024, 6, 1, 10, 0, 0), p.ReintenarDespuesde);
            Assert.Equal(((int)EDownloadProgress.COMPLETADO, 10, 10), (p.EstatusDescarga, p.TotalDocumentos, p.DocumentosCompletados));

            var all = (await store.Query.ObtenerTodosPaquetesPorEmpresaAsync(rfc, guid)).ToList();
            Assert.Equal(2, all.Count);
            Assert.All(all, x => Assert.Equal(request.DownloadGUID, x.DownloadGuid));
            // The write facade also lists the packages, and it must agree with the read facade's
            // two.
            Assert.Equal(2, (await store.Storage.ObtenerTodosPaquetesPorEmpresaAsync(rfc, guid)).Count());
        }

        [Fact]
        public async Task Documents_BatchInsertPagedReadsAndStatusUpdates()
        {
            using var store = new StorageTestStore();
            var (company, request, issued, received) = await SavedRequest(store, "AAA010101AAA");
            var rfc = company.RFC;
            var guid = company.CompanyGuid;
            var docs = new List<DownloadReqDocument>
            {
                Document(issued, "EEE010101AAA", new DateTime(2024, 1, 10)),
                Document(issued, "EEE020202BBB", new DateTime(2024, 2, 10)),
                Document(received, "EEE030303CCC", new DateTime(2024, 3, 10))
            };

            // The repeated document (same Uuid and package) is stored once; the received one goes
            // through the other bulk insert.
            await store.Storage.InsertarDocumentosEnBatchesAsync(rfc, guid, request.DownloadGUID, docs.Take(2).Concat(new[] { docs[0] }));
            // The insert shown here is a single bulk insert, with no request argument.
            await store.Storage.InsertarDocumentsBulkAsync(rfc, guid, new[] { docs[2] });
            // Three rows come back in insertion order: the repeat of docs[0] left no second row.
            var stored = (await store.Query.ObtenerDocumentosPorSolicitudAsync(rfc, guid, request.DownloadGUID)).ToList();
            Assert.Equal(docs.Select(d => d.Uuid), stored.Select(d => d.Uuid));
            // "$1,500.5" is stored as "1500.50": the currency sign and thousands separator are
            // dropped and two decimals are kept.
            Assert.Equal("1500.50", stored[0].Monto);
            Assert.Equal(ECFDIDownloadStatus.DESCARGADO, stored[0].EstatusDescarga);
            Assert.Equal(2, (await store.Query.ObtenerDocumentosPorPaqueteAsync(rfc, guid, issued.Id)).Count());
            // The limit of 1 caps the issued package's two documents at one.
            Assert.Single(await store.Query.ObtenerDocumentosPorPaqueteConLimiteAsync(rfc, guid, issued.Id, 1));

            // Page 1 of size 2 from 1 February, ascending. The January document is filtered out,
            // leaving 10 February and 10 March, so the total is 2.
            var (page, total) = await store.Query.ObtenerDocumentosPaginadosAsync(rfc, guid, request.DownloadGUID, 1, 2,
                new DateTime(2024, 2, 1), null, null, null, 0, "asc");
            Assert.Equal(2, total);
            Assert.Equal(new[] { docs[1].Uuid, docs[2].Uuid }, page.Select(d => d.Uuid));
            (page, total) = await store.Query.ObtenerDocumentosPaginadosAsync(rfc, guid, request.DownloadGUID, 1, 10,
                null, null, "Ingreso", "EEE02", 0, "desc");
            // "Ingreso" must match documents stored with EfectoComprobante "I", and "EEE02"
            // matches only the second issuer's RFC, so one document is left.
            Assert.Equal(1, total);
            Assert.Equal(docs[1].Uuid, page.Single().Uuid);

            // The ids are in the same order as docs, since the read returns insertion order.
            var ids = stored.Select(d => d.Id).ToList();
            await store.Storage.ActualizarEstatusDescargaDocumentoAsync(rfc, guid, ids[0], ((int)ECFDIDownloadStatus.ENVIANDO_ADD).ToString(), 0);
            await store.Storage.ActualizarDocumentoMetadataAsync(rfc, guid, ids[1], "REF-1", "Ana", "Compras", "sin notas");
            await store.Storage.ActualizarUrlDescargaDocumentoAsync(rfc, guid, ids[1], "https://descarga/2");
            await store.Storage.ActualizarScrapWaitLinkDocumentoAsync(rfc, guid, ids[1], true);
            await store.Storage.ActualizarDSLIDDocumentoAsync(rfc, guid, ids[2], company.CompanyGuid);
            // The named arguments set only status, file path and error.
            await store.Storage.ActualizarCamposDocumentoAsync(rfc, guid, ids[2], estatusDescarga: ((int)ECFDIDownloadStatus.CARGADOADD).ToString(),
                directorioArchivo: "otra/ruta.xml", error: "ninguno");

            stored = (await store.Query.ObtenerDocumentosPorSolicitudAsync(rfc, guid, request.DownloadGUID)).ToList();
            Assert.Equal(ECFDIDownloadStatus.ENVIANDO_ADD, stored[0].EstatusDescarga);
            Assert.Equal(("REF-1", "Ana", "Compras", "sin notas"), (stored[1].Referencia, stored[1].Responsable, stored[1].Proceso, stored[1].Observaciones));
            Assert.Equal("https://descarga/2", stored[1].UrlDescarga);
            Assert.True(stored[1].ScrapWaitLink);
            Assert.Equal(company.CompanyGuid, stored[2].DSLID);
            Assert.Equal((ECFDIDownloadStatus.CARGADOADD, "otra/ruta.xml", "ninguno"), (stored[2].EstatusDescarga, stored[2].DirectorioArchivo, stored[2].Error));
            // The display text is derived from the stored CARGADOADD state.
            Assert.Equal("Cargado al ADD", stored[2].EstatusDescargaVisualizado);
        }

        [Fact]
        public async Task Documents_UpsertWritesTheNewValuesOverAStoredDocument()
        {
            using var store = new StorageTestStore();
            var (company, request, issued, _) = await SavedRequest(store, "AAA010101AAA");
            // The repository is used directly, on the store's connection factory, to reach its
            // upsert.
            var repository = new IxreNex.DataStorage.Infrastructure.Repositories.DownloadReqDocument(store.Factory);
            var doc = new IxreNex.DataStorage.Domain.Entites.DownloadDocumentEntity
            {
                Uuid = Guid.NewGuid(),
                PackageId = issued.Id,
                DownloadGuid = request.DownloadGUID,
                GuidCompany = company.CompanyGuid,
                RfcEmisor = "EEE010101AAA",
                RfcReceptor = "BBB010101BBB",
                FechaEmision = new DateTime(2024, 1, 10),
                FechaCertificacionSat = new DateTime(2024, 1, 10),
                Monto = "100.00",
                EfectoComprobante = "I",
                Estatus = "Vigente",
                EstatusDescarga = "0",
                EsEmitidos = true
            };
            // The first upsert inserts. The Id read back is kept to show that the second upsert
            // updates this same row.
            await repository.UpsertDocumentsAsync(company.RFC, company.CompanyGuid, new[] { doc });
            var id = (await repository.GetDocumentsByDownloadAsync(company.RFC, company.CompanyGuid, request.DownloadGUID)).Single().Id;

            doc.Estatus = "Cancelado";
            doc.FechaCancelacion = new DateTime(2024, 2, 1);
            doc.EstatusDescarga = "1";
            // Same Uuid and package, so the row is updated in place with the new status,
            // cancellation date and download state.
            await repository.UpsertDocumentsAsync(company.RFC, company.CompanyGuid, new[] { doc });

            var stored = (await repository.GetDocumentsByDownloadAsync(company.RFC, company.CompanyGuid, request.DownloadGUID)).Single();
            Assert.Equal((id, "Cancelado", new DateTime(2024, 2, 1), "1"), (stored.Id, stored.Estatus, stored.FechaCancelacion, stored.EstatusDescarga));
        }

        [Fact]
        public async Task Documents_AddSendBatchGuardRecoveryAndRetries()
        {
            using var store = new StorageTestStore();
            var (company, request, issued, _) = await SavedRequest(store, "AAA010101AAA");
            var rfc = company.RFC;
            var guid = company.CompanyGuid;
            await store.Storage.InsertarDocumentosEnBatchesAsync(rfc, guid, request.DownloadGUID, new[]
            {
                Document(issued, "EEE010101AAA", new DateTime(2024, 1, 10)),
                Document(issued, "EEE020202BBB", new DateTime(2024, 2, 10))
            });
            var ids = (await store.Query.ObtenerDocumentosPorSolicitudAsync(rfc, guid, request.DownloadGUID)).Select(d => d.Id).ToList();

            // Both downloaded documents are ready to send before any state change.
            Assert.Equal(2, (await store.Storage.ObtenerDocumentosParaEnvioADDAsync()).Count);

            // Both go to "sending to ADD"; a later batch must not move a document out of that state.
            var enviando = ((int)ECFDIDownloadStatus.ENVIANDO_ADD).ToString();
            await store.Storage.ActualizarEstatusDescargaBatchAsync(rfc, guid, ids.Select(id => (id, enviando, 0)));
            // This batch tries to move ids[0] to NO_DISPONIBLE with a third value of 1. The state
            // stays ENVIANDO_ADD, yet the ADD flag reads true below, so the third value is written
            // even while the state is held.
            await store.Storage.ActualizarEstatusDescargaBatchAsync(rfc, guid, new[] { (ids[0], ((int)ECFDIDownloadStatus.NO_DISPONIBLE).ToString(), 1) });
            await store.Storage.IncrementarADDRetryCountBatchAsync(rfc, guid, ids);
            // ids[0] is incremented once and ids[1] twice, giving retry counts 1 and 2.
            await store.Storage.IncrementarADDRetryCountBatchAsync(rfc, guid, new[] { ids[1] });

            var docs = (await store.Query.ObtenerDocumentosPorSolicitudAsync(rfc, guid, request.DownloadGUID)).ToList();
            Assert.Equal(ECFDIDownloadStatus.ENVIANDO_ADD, docs[0].EstatusDescarga);
            Assert.True(docs[0].ADD);
            Assert.Equal(new[] { 1, 2 }, docs.Select(d => d.ADDRetryCount));
            // Documents in ENVIANDO_ADD are no longer offered for sending.
            Assert.Empty(await store.Storage.ObtenerDocumentosParaEnvioADDAsync());

            // The orphan stuck in "sending" without reaching ADD goes back to downloaded.
            await store.Storage.RecuperarDocumentosEnviandoAddHuerfanosAsync(rfc, guid);
            // Only ids[1], still without the ADD flag, returns to DESCARGADO. ids[0], flagged as
            // having reached ADD, stays sending.
            docs = (await store.Query.ObtenerDocumentosPorSolicitudAsync(rfc, guid, request.DownloadGUID)).ToList();
            Assert.Equal(new[] { ECFDIDownloadStatus.ENVIANDO_ADD, ECFDIDownloadStatus.DESCARGADO }, docs.Select(d => d.EstatusDescarga).ToArray());
            // Back in DESCARGADO, ids[1] is the one document ready to send again.
            Assert.Equal(new[] { ids[1] }, (await store.Storage.ObtenerDocumentosParaEnvioADDAsync()).Select(d => d.Id));

            // Removes every document of the request in one call.
            await store.Storage.EliminarDocumentosPorDownloadGuidAsync(rfc, guid, request.DownloadGUID);
            Assert.Empty(await store.Query.ObtenerDocumentosPorSolicitudAsync(rfc, guid, request.DownloadGUID));
        }
    }
}
