using System;
using System.Collections.Generic;
using System.Linq;
using IxreNex.DataStorage.Domain.Entites;
using IxreNex.Models;
using IxreNex.Models.Storage.Data;

namespace IxreNex.DataStorage.Application
{

    /// <summary>
    /// Clase estática de extensión para mapear
    /// modelos viejos a nuevos de manera más sencilla
    /// en el proceso de migración de las base SQLite a 
    /// base de SQL Server
    /// </summary>
    public static class MigrationMapper
    {

        /// <summary>
        /// Convierte un modelo viejo de compñia un modelo nuevo no antes usado
        /// </summary>
        /// <param name="old">Modelo viejo de compañia de la tabla Companies</param>
        public static CompanyEntity ToNewModel(this CompaniesData old)
        {
            if (old is null)
                return null;

            // A missing DSLID is stored as Guid.Empty, because the new entity holds a non-nullable
            // GUID. ToOldModel turns Guid.Empty back into null, so the pair round-trips.
            return new CompanyEntity
            {
                Id = old.Id,
                CompanyGuid = old.CompanyGuid,
                RFC = old.RFC,
                Nombre = old.Nombre,
                Alias = old.Alias,
                EsDescargaAutomatica = old.EsDescargaAutomatica,
                IncluyeEmitidos = old.IncluyeEmitidos,
                IncluyeRecibidos = old.IncluyeRecibidos,
                RutaDescargados = old.RutaDescargados,
                DSLID = old.DSLID ?? Guid.Empty,
                EsActiva = old.EsActiva,
                EsFavorita = old.EsFavorita,
                TieneFIEL = old.TieneFIEL,
                FechaCreacion = old.FechaCreacion,
                UltimoMensajeEstatus = old.UltimoMensajeEstatus,
                FechaUltimaDescarga = old.FechaUltimaDescarga,
                TienePendientes = old.TienePendientes,
                UltimoDownloadGuid = old.UltimoDownloadGuid,
                FechaUltimoEstatusFiel = old.FechaUltimoEstatusFiel,
                UltimoEstatusFiel = old.UltimoEstatusFiel,
                AddSchemaVersion = old.AddSchemaVersion,
                SchemaUpdateAttempts = old.SchemaUpdateAttempts,
                VotoFielInvalida = old.VotoFielInvalida,
                DocumentosMigrados = old.DocumentosMigrados,
                MigracionIntentos = old.MigracionIntentos
            };
        }




        /// <summary>
        /// Convierte un modelo nuevo a uno viejo
        /// </summary>
        /// <param name="new">Modelo nuevo</param>
        public static CompaniesData ToOldModel(this CompanyEntity @new)
        {
            if (@new is null)
                return null;

            // Guid.Empty is read as "no DSLID" and written back as null. This keeps the old
            // nullable column consistent with ToNewModel.
            return new CompaniesData
            {
                Id = @new.Id,
                CompanyGuid = @new.CompanyGuid,
                RFC = @new.RFC,
                Nombre = @new.Nombre,
                Alias = @new.Alias,
                EsDescargaAutomatica = @new.EsDescargaAutomatica,
                IncluyeEmitidos = @new.IncluyeEmitidos,
                IncluyeRecibidos = @new.IncluyeRecibidos,
                RutaDescargados = @new.RutaDescargados,

                DSLID = @new.DSLID != Guid.Empty ? @new.DSLID : (Guid?)null,
                EsActiva = @new.EsActiva,
                EsFavorita = @new.EsFavorita,
                TieneFIEL = @new.TieneFIEL,
                FechaCreacion = @new.FechaCreacion,
                UltimoMensajeEstatus = @new.UltimoMensajeEstatus,
                FechaUltimaDescarga = @new.FechaUltimaDescarga,
                TienePendientes = @new.TienePendientes,
                UltimoDownloadGuid = @new.UltimoDownloadGuid,
                FechaUltimoEstatusFiel = @new.FechaUltimoEstatusFiel,
                UltimoEstatusFiel = @new.UltimoEstatusFiel,
                AddSchemaVersion = @new.AddSchemaVersion,
                SchemaUpdateAttempts = @new.SchemaUpdateAttempts,
                VotoFielInvalida = @new.VotoFielInvalida,
                DocumentosMigrados = @new.DocumentosMigrados,
                MigracionIntentos = @new.MigracionIntentos
            };
        }



        /// <summary>
        /// Convierte una lista de entidades a, a una lista de modelos viejos
        /// </summary>
        /// <param name="entities"></param>
        public static IEnumerable<CompaniesData> ToOldModel(this IEnumerable<CompanyEntity> entities)
        {
            // A null list yields an empty sequence instead of throwing. The mapping is lazy, so
            // each enumeration converts again and builds new objects. Null elements map to null
            // and are then dropped, so the output can be shorter than the input.
            if (entities is null)
                return Enumerable.Empty<CompaniesData>();

            return entities
                .Select(e => e.ToOldModel())
                .Where(e => e != null);
        }

        /// <summary>
        /// Convierte una lista de modelos a lista de entidades
        /// </summary>
        /// <param name="olds">Lista de modelos viejos</param>
        public static IEnumerable<CompanyEntity> ToNewModel(this IEnumerable<CompaniesData> olds)
        {
            // A null list gives an empty sequence, and null rows are skipped. Nothing is converted
            // until the result is enumerated.
            if (olds is null)
                return Enumerable.Empty<CompanyEntity>();

            return olds
                .Select(o => o.ToNewModel())
                .Where(o => o != null);
        }



        // ======================
        // MÉTODOS PARA FIEL ROW ENTITIES
        // ======================

        /// <summary>
        /// Convierte de un modelo viejo a un modelo nuevo
        /// </summary>
        /// <param name="old"></param>
        public static FielEntity ToNewModel(this FielRow old)
        {
            if (old is null)
                return null;

            // Only the integer 1 maps to true; 0, 2 or any other value maps to false. A null RFC
            // becomes an empty string, so the new entity never carries a null RFC.
            return new FielEntity
            {
                CompanyGuid = old.CompanyGuid,
                RFC = old.RFC ?? string.Empty,
                CertificateName = old.CertificateName,
                CertificateFullPath = old.CertificateFullPath,
                KeyName = old.KeyName,
                KeyFullPath = old.KeyFullPath,
                Password = old.Password,
                FechaVencimiento = old.FechaVencimiento,
                AskedToConvert = old.AskedToConvert == 1
            };
        }


        /// <summary>
        /// Convierte de un modelo nuevo a un modelo viejo
        /// </summary>
        /// <param name="new"></param>
        public static FielRow ToOldModel(this FielEntity @new)
        {
            if (@new is null)
                return null;

            // true is written as 1 and false as 0, so a round trip keeps any old value other than
            // 1 only as 0.
            return new FielRow
            {
                CompanyGuid = @new.CompanyGuid,
                RFC = @new.RFC ?? string.Empty,
                CertificateName = @new.CertificateName,
                CertificateFullPath = @new.CertificateFullPath,
                KeyName = @new.KeyName,
                KeyFullPath = @new.KeyFullPath,
                Password = @new.Password,
                FechaVencimiento = @new.FechaVencimiento,
                AskedToConvert = @new.AskedToConvert ? 1 : 0
            };
        }


        /// <summary>
        /// Convierte de una lista de entidades a una lista de modelos viejos
        /// </summary>
        /// <param name="entities"></param>
        public static IEnumerable<FielRow> ToOldModel(this IEnumerable<FielEntity> entities)
        {
            // A null list gives an empty sequence. Null items are filtered out after mapping, and
            // the conversion runs lazily on each enumeration.
            if (entities is null)
                return Enumerable.Empty<FielRow>();

            return entities
                .Select(e => e.ToOldModel())
                .Where(e => e != null);
        }

        /// <summary>
        /// Convierte de una lista de modelos viejos a una lista de nuevas entidades
        /// </summary>
        /// <param name="olds"></param>
        public static IEnumerable<FielEntity> ToNewModel(this IEnumerable<FielRow> olds)
        {
            // A null list gives an empty sequence, and null rows are dropped. The result is
            // deferred, so materialize it before enumerating more than once.
            if (olds is null)
                return Enumerable.Empty<FielEntity>();

            return olds
                .Select(o => o.ToNewModel())
                .Where(o => o != null);
        }



        // ======================
        // MÉTODOS PARA DOWNLOAD REQUESTS ENTITIES
        // ======================

        /// <summary>
        /// Convierte de un modelo viejo a un modelo nuevo
        /// </summary>
        /// <param name="old"></param>
        public static DownloadRequestEntity ToNewModel(this Models.Storage.Descargas.DownloadRequest old)
        {
            if (old is null)
                return null;

            // The three progress values are written as the text of ToString on the old values.
            // Null text fields become empty strings, and a missing DSLID becomes Guid.Empty.
            return new DownloadRequestEntity
            {
                Id = old.Id,
                DownloadGUID = old.DownloadGUID,
                GuidCompany = old.GuidCompany,
                Rfc = old.Rfc ?? string.Empty,
                DSLID = old.DSLID ?? Guid.Empty,
                FechaSolicitud = old.FechaSolicitud,
                FechaInicial = old.FechaInicial,
                FechaFinal = old.FechaFinal,
                EstatusDescarga = old.EstatusDescarga,
                Progress = old.Progress.ToString() ?? string.Empty,
                Estatus = old.Estatus ?? string.Empty,
                SoloElementosCancelados = old.SoloElementosCancelados,
                TotalDocumentos = old.TotalDocumentos,
                TotalRecibidos = old.TotalRecibidos,
                TotalEmitidos = old.TotalEmitidos,
                Error = old.Error ?? string.Empty,
                FechaError = old.FechaError,
                IncluyeRecibidos = old.IncluyeRecibidos,
                IncluyeEmitidos = old.IncluyeEmitidos,
                ProgressRecibidos = old.ProgressRecibidos.ToString() ?? string.Empty,
                ProgressEmitidos = old.ProgressEmitidos.ToString() ?? string.Empty,
                Directorio = old.Directorio ?? string.Empty,
                Prioridad = old.Prioridad,
                ReintentarDespuesde = old.ReintentarDespuesde
            };
        }

        /// <summary>
        /// Convierte de un modelo nuevo a un modelo viejo
        /// </summary>
        /// <param name="new"></param>
        public static Models.Storage.Descargas.DownloadRequest ToOldModel(this DownloadRequestEntity @new)
        {
            if (@new is null)
                return null;

            // The three progress texts are parsed back with ParseProgress, and Guid.Empty is read
            // as "no DSLID", the reverse of ToNewModel.
            return new Models.Storage.Descargas.DownloadRequest
            {
                Id = @new.Id,
                DownloadGUID = @new.DownloadGUID,
                GuidCompany = @new.GuidCompany,
                Rfc = @new.Rfc,
                DSLID = @new.DSLID == Guid.Empty ? null : @new.DSLID,
                FechaSolicitud = @new.FechaSolicitud,
                FechaInicial = @new.FechaInicial,
                FechaFinal = @new.FechaFinal,
                EstatusDescarga = @new.EstatusDescarga,
                Progress = ParseProgress(@new.Progress),
                Estatus = @new.Estatus,
                SoloElementosCancelados = @new.SoloElementosCancelados,
                TotalDocumentos = @new.TotalDocumentos,
                TotalRecibidos = @new.TotalRecibidos,
                TotalEmitidos = @new.TotalEmitidos,
                Error = @new.Error,
                FechaError = @new.FechaError,
                IncluyeRecibidos = @new.IncluyeRecibidos,
                IncluyeEmitidos = @new.IncluyeEmitidos,
                ProgressRecibidos = ParseProgress(@new.ProgressRecibidos),
                ProgressEmitidos = ParseProgress(@new.ProgressEmitidos),
                Directorio = @new.Directorio,
                Prioridad = @new.Prioridad,
                ReintentarDespuesde = @new.ReintentarDespuesde
            };
        }

        /// <summary>
        /// Intenta parsear un progreso y, si falla, devuelve un progreso por defecto.
        /// </summary>
        /// <param name="progress"></param>
        /// <returns></returns>
        private static EDownloadProgress ParseProgress(string progress)
        {
            // Null or empty text falls back to DownloadId rather than failing.
            if (string.IsNullOrEmpty(progress))
                return EDownloadProgress.DownloadId;

            // Parsing ignores case, so "downloadid" and "DownloadId" give the same member. Numeric
            // text is also accepted.
            if (Enum.TryParse(progress, true, out EDownloadProgress parsedProgress))
                return parsedProgress;

            // Unknown names also fall back to DownloadId, so bad stored text never stops a
            // conversion.
            return EDownloadProgress.DownloadId;
        }


        /// <summary>
        /// Convierte de una lista de entidades a una lista de modelos viejos
        /// </summary>
        /// <param name="entities"></param>
        public static IEnumerable<Models.Storage.Descargas.DownloadRequest> ToOldModel(this IEnumerable<DownloadRequestEntity> entities)
        {
            // A null list gives an empty sequence, and null entities are dropped. The mapping runs
            // each time the result is enumerated.
            if (entities is null)
                return Enumerable.Empty<Models.Storage.Descargas.DownloadRequest>();

            return entities
                .Select(e => e.ToOldModel())
                .Where(e => e != null);
        }

        /// <summary>
        /// Convierte de una lista de modelos viejos a una lista de nuevas entidades
        /// </summary>
        /// <param name="olds"></param>
        public static IEnumerable<DownloadRequestEntity> ToNewModel(this IEnumerable<Models.Storage.Descargas.DownloadRequest> olds)
        {
            // A null list gives an empty sequence, and null rows are skipped. Evaluation is
            // deferred.
            if (olds is null)
                return Enumerable.Empty<DownloadRequestEntity>();

            return olds
                .Select(o => o.ToNewModel())
                .Where(o => o != null);
        }



        // ======================
        // MÉTODOS PARA DOWNLOAD REQ PACKAGE ENTITIES
        // ======================
        /// <summary>
        /// Convierte de un modelo nuevo a un modelo viejo
        /// </summary>
        /// <param name="new"></param>
        public static Models.Storage.Descargas.DownloadReqPackage ToOldModel(this PackageEntity @new)
        {
            if (@new is null)
                return null;

            // Nullable codes and counters fall back to 0, matching the 0-to-null rule in the
            // opposite mapping. PlatformCodigoSolicitud gets no fallback, so its null passes
            // through unchanged. SATCfdiRequestId is written into the old SATCfdiDocumentId.
            return new Models.Storage.Descargas.DownloadReqPackage
            {
                Id = @new.Id,
                DownloadGuid = @new.DownloadGuid,
                GuidCompany = @new.GuidCompany,

                // === IDs del SAT (claves originales) ===
                SATMetadataRequestId = @new.SATMetadataRequestId,
                SATMetadataPackageId = @new.SATMetadataPackageId,
                SATMetadataCodigoSolicitud = @new.SATMetadataCodigoSolicitud ?? 0,

                SATCfdiDocumentId = @new.SATCfdiRequestId,
                SATCfdiPackageId = @new.SATCfdiPackageId,
                SATCfdiCodigoSolicitud = @new.SATCfdiCodigoSolicitud ?? 0,

                PlatformRequestId = @new.PlatformRequestId,
                PlatformCodigoSolicitud = @new.PlatformCodigoSolicitud,

                EstatusDescarga = @new.EstatusDescarga,
                EsEmitidos = @new.EsEmitidos,
                EsRecibidos = @new.EsRecibidos,
                UltimoIntento = @new.UltimoIntento,
                TotalDocumentos = @new.TotalDocumentos ?? 0,
                DocumentosCompletados = @new.DocumentosCompletados ?? 0,

                MetadataRetryCount = @new.MetadataRetryCount,
                MetadataScrappRetryCount = @new.MetadataScrappRetryCount,
                Prioridad = @new.Prioridad,
                UsarScrapp = @new.UsarScrapp,

                MetadataDescargada = @new.EsMetadataDescargada,
                CFDIDescargada = @new.EsCfdiDescargado,

                Mensaje = @new.Mensaje,
                ErrorenFiel = @new.ErrorenFiel,
                ReintenarDespuesde = @new.ReintenarDespuesde,
                FechaSolicitud = @new.FechaSolicitud
            };
        }

        /// <summary>
        /// Convierte de un modelo viejo a un modelo nuevo
        /// </summary>
        /// <param name="old"></param>
        public static PackageEntity ToNewModel(this Models.Storage.Descargas.DownloadReqPackage old)
        {
            if (old is null)
                return null;

            // Zero in any of the three request codes becomes null here, and the reverse mapping
            // turns null back into 0. So after a round trip, zero and "no code" cannot be told
            // apart. The old SATCfdiDocumentId feeds the new SATCfdiRequestId, so the names do not
            // match one to one.
            return new PackageEntity
            {
                Id = old.Id,
                DownloadGuid = old.DownloadGuid,
                GuidCompany = old.GuidCompany,

                // === IDs del SAT (claves originales) ===
                SATMetadataRequestId = old.SATMetadataRequestId,
                SATMetadataPackageId = old.SATMetadataPackageId,
                SATMetadataCodigoSolicitud = old.SATMetadataCodigoSolicitud == 0 ? null : old.SATMetadataCodigoSolicitud,

                SATCfdiRequestId = old.SATCfdiDocumentId,
                SATCfdiPackageId = old.SATCfdiPackageId,
                SATCfdiCodigoSolicitud = old.SATCfdiCodigoSolicitud == 0 ? null : old.SATCfdiCodigoSolicitud,

                PlatformRequestId = old.PlatformRequestId,
                PlatformCodigoSolicitud = old.PlatformCodigoSolicitud == 0 ? null : old.PlatformCodigoSolicitud, // Se inserta 0 por error, no tiene valor el NoSolicitado (es 5), entonces mejor lo dejo en nulo

                EsEmitidos = old.EsEmitidos,
                EsRecibidos = old.EsRecibidos,
                EstatusDescarga = old.EstatusDescarga,
                UltimoIntento = old.UltimoIntento,
                TotalDocumentos = old.TotalDocumentos,
                DocumentosCompletados = old.DocumentosCompletados == 0 ? null : old.DocumentosCompletados,

                MetadataRetryCount = old.MetadataRetryCount,
                MetadataScrappRetryCount = old.MetadataScrappRetryCount,
                UsarScrapp = old.UsarScrapp,
                EsMetadataDescargada = old.MetadataDescargada,
                EsCfdiDescargado = old.CFDIDescargada,
                Prioridad = old.Prioridad,

                Mensaje = old.Mensaje,
                ErrorenFiel = old.ErrorenFiel,
                ReintenarDespuesde = old.ReintenarDespuesde,
                FechaSolicitud = old.FechaSolicitud,
            };
        }


        /// <summary>
        /// Convierte de una lista de entidades a una lista de modelos viejos
        /// </summary>
        /// <param name="entities"></param>
        public static IEnumerable<Models.Storage.Descargas.DownloadReqPackage> ToOldModel(this IEnumerable<PackageEntity> entities)
        {
            // A null list gives an empty sequence. Null packages are removed after mapping, and
            // the conversion repeats on every enumeration.
            if (entities is null)
                return Enumerable.Empty<Models.Storage.Descargas.DownloadReqPackage>();

            return entities
                .Select(e => e.ToOldModel())
                .Where(e => e != null);
        }

        /// <summary>
        /// Convierte de una lista de modelos viejos a una lista de nuevas entidades
        /// </summary>
        /// <param name="olds"></param>
        public static IEnumerable<PackageEntity> ToNewModel(this IEnumerable<Models.Storage.Descargas.DownloadReqPackage> olds)
        {
            // A null list gives an empty sequence, and null rows are dropped. The result is lazy.
            if (olds is null)
                return Enumerable.Empty<PackageEntity>();

            return olds
                .Select(o => o.ToNewModel())
                .Where(o => o != null);
        }



        #region DownloadDocument

        /// <summary>
        /// Convierte de un modelo nuevo a un modelo viejo
        /// </summary>
        /// <param name="new"></param>
        public static Models.Storage.Descargas.DownloadReqDocument ToOldModel(this DownloadDocumentEntity @new)
        {
            if (@new is null)
                return null;

            // EstatusDescarga arrives as text. Enum.TryParse ignores case and accepts both member
            // names and numeric text; for example "2" gives the member with value 2 even if no
            // name is defined for it. Anything it cannot parse, including null or empty, becomes
            // 0. A null Monto becomes the text "0", and the nullable strings fall back to empty.
            return new Models.Storage.Descargas.DownloadReqDocument
            {
                Id = @new.Id,
                Uuid = @new.Uuid,

                RfcEmisor = @new.RfcEmisor ?? string.Empty,
                NombreEmisor = @new.NombreEmisor ?? string.Empty,
                RfcReceptor = @new.RfcReceptor ?? string.Empty,
                NombreReceptor = @new.NombreReceptor ?? string.Empty,
                RfcPac = @new.RfcPac ?? string.Empty,

                FechaEmision = @new.FechaEmision,
                FechaCertificacionSat = @new.FechaCertificacionSat,
                Monto = @new.Monto?.ToString() ?? "0",
                EfectoComprobante = @new.EfectoComprobante ?? string.Empty,
                Estatus = @new.Estatus ?? string.Empty,

                FechaCancelacion = @new.FechaCancelacion,
                EstadoCancelacion = @new.EstadoCancelacion ?? string.Empty,

                DownloadGuid = @new.DownloadGuid,
                PackageId = @new.PackageId,
                GuidCompany = @new.GuidCompany,

                EstatusDescarga = (ECFDIDownloadStatus)(Enum.TryParse(@new.EstatusDescarga, true, out ECFDIDownloadStatus status) ? (int)status : 0),
                EsEmitidos = @new.EsEmitidos,
                EsRecibidos = @new.EsRecibidos,
                Error = @new.Error,
                DirectorioArchivo = @new.DirectorioArchivo ?? string.Empty,

                Referencia = @new.Referencia,
                Observaciones = @new.Observaciones,
                Proceso = @new.Proceso,
                Responsable = @new.Responsable,

                ADD = @new.ADD,
                ADDRetryCount = @new.ADDRetryCount,

                UrlDescarga = @new.UrlDescarga ?? string.Empty,
                ScrapWaitLink = @new.ScrapWaitLink,
                DSLID = @new.DSLID,
                ScrapLimite = @new.ScrapLimite,
                FechaScrapLimite = @new.FechaScrapLimite
            };
        }




        /// <summary>
        /// Convierte de un modelo viejo a un modelo nuevo
        /// </summary>
        /// <param name="old"></param>
        public static DownloadDocumentEntity ToNewModel(this Models.Storage.Descargas.DownloadReqDocument old)
        {
            if (old is null)
                return null;

            // EstatusDescarga is stored as the enum's integer written as text, for example value 3
            // becomes "3", which the reverse mapping's TryParse reads back as the same value.
            // Unlike the reverse mapping, strings here are copied without empty-string fallbacks,
            // so nulls stay null.
            return new DownloadDocumentEntity
            {
                Id = old.Id,
                Uuid = old.Uuid,
                RfcEmisor = old.RfcEmisor,
                NombreEmisor = old.NombreEmisor,
                RfcReceptor = old.RfcReceptor,
                NombreReceptor = old.NombreReceptor,
                RfcPac = old.RfcPac,
                FechaEmision = old.FechaEmision,
                FechaCertificacionSat = old.FechaCertificacionSat,
                Monto = Common.Conversions.NormalizarMontoToString(old.Monto),
                EfectoComprobante = old.EfectoComprobante,
                Estatus = old.Estatus,
                FechaCancelacion = old.FechaCancelacion,
                EstadoCancelacion = old.EstadoCancelacion,
                DownloadGuid = old.DownloadGuid,
                PackageId = old.PackageId,
                GuidCompany = old.GuidCompany,
                EstatusDescarga = ((int)old.EstatusDescarga).ToString(),
                EsEmitidos = old.EsEmitidos,
                EsRecibidos = old.EsRecibidos,
                Error = old.Error,
                DirectorioArchivo = old.DirectorioArchivo,
                Referencia = old.Referencia,
                Observaciones = old.Observaciones,
                Proceso = old.Proceso,
                Responsable = old.Responsable,
                ADD = old.ADD,
                ADDRetryCount = old.ADDRetryCount,
                UrlDescarga = old.UrlDescarga,
                ScrapWaitLink = old.ScrapWaitLink,
                DSLID = old.DSLID,
                ScrapLimite = old.ScrapLimite,
                FechaScrapLimite = old.FechaScrapLimite
            };
        }

        /// <summary>
        /// Convierte de una lista de entidades a una lista de modelos viejos
        /// </summary>
        /// <param name="entities"></param>
        public static IEnumerable<Models.Storage.Descargas.DownloadReqDocument> ToOldModel(this IEnumerable<DownloadDocumentEntity> entities)
        {
            // A null list gives an empty sequence, and null documents are dropped. Each
            // enumeration repeats the status parsing and string fallbacks.
            if (entities is null)
                return Enumerable.Empty<Models.Storage.Descargas.DownloadReqDocument>();

            return entities
                .Select(e => e.ToOldModel())
                .Where(e => e != null);
        }

        /// <summary>
        /// Convierte de una lista de modelos viejos a una lista de nuevas entidades
        /// </summary>
        /// <param name="olds"></param>
        public static IEnumerable<DownloadDocumentEntity> ToNewModel(this IEnumerable<Models.Storage.Descargas.DownloadReqDocument> olds)
        {
            // A null list gives an empty sequence, and null rows are skipped. Nothing is converted
            // until enumerated.
            if (olds is null)
                return Enumerable.Empty<DownloadDocumentEntity>();

            return olds
                .Select(o => o.ToNewModel())
                .Where(o => o != null);
        }
        #endregion


        // ======================
        // MÉTODOS PARA ADD LIST ENTITIES
        // ======================
        /// <summary>
        /// Convierte de un modelo nuevo a un modelo viejo
        /// </summary>
        /// <param name="new"></param>
        public static ADDList ToOldModel(this ADDListEntity @new)
        {
            if (@new is null)
                return null;

            // A DSLID that is null, empty or not a valid GUID string becomes Guid.Empty rather
            // than throwing. Lookups on the old list then see the empty GUID instead of a missing
            // row.
            return new ADDList
            {
                DSLID = Guid.TryParse(@new.DSLID, out var guid) ? guid : Guid.Empty,
                RFC = @new.RFC ?? string.Empty
            };
        }


        /// <summary>
        /// Convierte de un modelo viejo a un modelo nuevo
        /// </summary>
        /// <param name="old"></param>
        public static ADDListEntity ToNewModel(this ADDList old)
        {
            if (old is null)
                return null;

            // The "D" format is always 36 characters with hyphens. Lowercasing it keeps text
            // comparisons on DSLID consistent, whatever case the stored strings use.
            return new ADDListEntity
            {
                DSLID = old.DSLID.ToString("D").ToLowerInvariant(), // D = 36 chars lowercase con guiones
                RFC = old.RFC ?? string.Empty
            };
        }


        /// <summary>
        /// Convierte de una lista de entidades a una lista de modelos viejos
        /// </summary>
        /// <param name="entities"></param>
        public static IEnumerable<ADDList> ToOldModel(this IEnumerable<ADDListEntity> entities)
        {
            // A null list gives an empty sequence, and null entries are dropped. Invalid DSLID
            // strings still produce items carrying Guid.Empty.
            if (entities is null)
                return Enumerable.Empty<ADDList>();

            return entities
                .Select(e => e.ToOldModel())
                .Where(e => e != null);
        }

        /// <summary>
        /// Convierte de una lista de modelos viejos a una lista de nuevas entidades
        /// </summary>
        /// <param name="olds"></param>
        public static IEnumerable<ADDListEntity> ToNewModel(this IEnumerable<ADDList> olds)
        {
            // A null list gives an empty sequence, and null rows are skipped. Evaluation is
            // deferred.
            if (olds is null)
                return Enumerable.Empty<ADDListEntity>();

            return olds
                .Select(o => o.ToNewModel())
                .Where(o => o != null);
        }


        // ======================
        // MÉTODOS PARA DOWNLOAD SCRAPP REQUEST ENTITIES
        // ======================
        /// <summary>
        /// Convierte de un modelo nuevo a un modelo viejo
        /// </summary>
        /// <param name="new"></param>
        public static DownloadScrappRequest ToOldModel(this DownloadScrappRequestEntity @new)
        {
            if (@new is null)
                return null;

            // Null dates become DateTime.MinValue and a null count becomes 0, because the old
            // model keeps these as non-nullable values. The reverse mapping treats MinValue as
            // null again, so a date that is truly MinValue is lost on the way back.
            return new DownloadScrappRequest
            {
                Id = @new.Id,
                CompanyGuid = @new.CompanyGuid,
                Fecha = @new.Fecha ?? DateTime.MinValue,
                UltimaSolicitud = @new.UltimaSolicitud ?? DateTime.MinValue,
                TotalSolicitudes = @new.TotalSolicitudes ?? 0,
                Rfc = @new.Rfc ?? string.Empty
            };
        }

        /// <summary>
        /// Convierte de un modelo viejo a un modelo nuevo
        /// </summary>
        /// <param name="old"></param>
        public static DownloadScrappRequestEntity ToNewModel(this DownloadScrappRequest old)
        {
            if (old is null)
                return null;

            // DateTime.MinValue is read as "no date" and stored as null. TotalSolicitudes and Rfc
            // are copied as they are, without the fallbacks used in the reverse direction.
            return new DownloadScrappRequestEntity
            {
                Id = old.Id,
                CompanyGuid = old.CompanyGuid,
                Fecha = old.Fecha == DateTime.MinValue ? null : old.Fecha,
                UltimaSolicitud = old.UltimaSolicitud == DateTime.MinValue ? null : old.UltimaSolicitud,
                TotalSolicitudes = old.TotalSolicitudes,
                Rfc = old.Rfc
            };
        }


        /// <summary>
        /// Convierte de una lista de entidades a una lista de modelos viejos
        /// </summary>
        /// <param name="entities"></param>
        public static IEnumerable<DownloadScrappRequest> ToOldModel(this IEnumerable<DownloadScrappRequestEntity> entities)
        {
            // A null list gives an empty sequence, and null entities are dropped. The mapping runs
            // lazily.
            if (entities is null)
                return Enumerable.Empty<DownloadScrappRequest>();

            return entities
                .Select(e => e.ToOldModel())
                .Where(e => e != null);
        }

        /// <summary>
        /// Convierte de una lista de modelos viejos a una lista de nuevas entidades
        /// </summary>
        /// <param name="olds"></param>
        public static IEnumerable<DownloadScrappRequestEntity> ToNewModel(this IEnumerable<DownloadScrappRequest> olds)
        {
            // A null list gives an empty sequence, and null rows are dropped. Evaluation is
            // deferred.
            if (olds is null)
                return Enumerable.Empty<DownloadScrappRequestEntity>();

            return olds
                .Select(o => o.ToNewModel())
                .Where(o => o != null);
        }
    }

}
