namespace IxreNex.Common.Constants
{
    /// <summary>
    /// SQL de la tabla DocumentosRecibidos (base de cada empresa) que usa el repositorio
    /// IxreNex.DataStorage.Infrastructure.Repositories.DownloadReqDocument. Todos los valores van
    /// como parámetros; las marcas {{...}} las reemplaza el repositorio con fragmentos fijos.
    /// EstatusDescarga guarda el número de ECFDIDownloadStatus como texto.
    /// </summary>
    public static class QueriesNames
    {
        /// <summary>
        /// Documentos aún no enviados al ADD: descargados con archivo ('1') o con documento ('2');
        /// primero los de menos reintentos.
        /// </summary>
        public const string _qObtenerDocumentosParaADD = @"
            SELECT * FROM DocumentosRecibidos
            WHERE [ADD] = 0
              AND (
                    (EstatusDescarga = '1' AND DirectorioArchivo IS NOT NULL AND DirectorioArchivo != '')
                    OR EstatusDescarga = '2'
                  )
            ORDER BY ADDRetryCount ASC, FechaEmision";

        /// <summary>
        /// Documentos que quedaron en ENVIANDO_ADD ('4') sin llegar al ADD vuelven a DESCARGADO ('1').
        /// </summary>
        public const string _qActualizarDocumentosEnviandoAddHuerfanos = @"
            UPDATE DocumentosRecibidos
            SET EstatusDescarga = '1'
            WHERE EstatusDescarga = '4' AND [ADD] = 0";

        /// <summary>
        /// Un reintento más de envío al ADD por cada Id de @Ids.
        /// </summary>
        public const string _qActualizarFechaReintentoADDBatch = @"
            UPDATE DocumentosRecibidos
            SET ADDRetryCount = ADDRetryCount + 1
            WHERE Id IN @Ids";

        public const string _qObtenerDocumentosPorSolicitud = @"
            SELECT * FROM DocumentosRecibidos
            WHERE DownloadGuid = @DownloadGuid
            ORDER BY FechaEmision";

        public const string _qObtenerDocumentosPorPaquete = @"
            SELECT * FROM DocumentosRecibidos
            WHERE PackageId = @PackageId
            ORDER BY FechaEmision";

        public const string _qObtenerDocumentosPorPaqueteConLimite = @"
            SELECT * FROM DocumentosRecibidos
            WHERE PackageId = @PackageId
            ORDER BY FechaEmision
            LIMIT @Limite";

        /// <summary>
        /// Una página de documentos de una solicitud, con los filtros opcionales.
        /// </summary>
        public const string _qObtenerDocumentosPaginados = @"
            SELECT pag.* FROM (
                SELECT * FROM DocumentosRecibidos
                WHERE DownloadGuid = @DownloadGuid
                {{FECHA_INICIO_FILTRO}}
                {{FECHA_FIN_FILTRO}}
                {{TIPO_DOC_FILTRO}}
                {{BUSQUEDA_FILTRO}}
            ) pag
            ORDER BY {{ORDER_BY}}, {{SORT_RFC_EMISOR}}, {{SORT_RFC_RECEPTOR}}
            LIMIT @Limit OFFSET @Offset";

        /// <summary>
        /// Total de documentos de la solicitud con los mismos filtros que la página.
        /// </summary>
        public const string _qCantidadDocumentosPaginados = @"
            SELECT COUNT(*) FROM DocumentosRecibidos
            WHERE DownloadGuid = @DownloadGuid
            {{FECHA_INICIO_FILTRO}}
            {{FECHA_FIN_FILTRO}}
            {{TIPO_DOC_FILTRO}}
            {{BUSQUEDA_FILTRO}}";

        /// <summary>
        /// Un documento por juego de parámetros; el que repite Uuid y PackageId solo da su Estatus
        /// al guardado que no lo tiene (el CFDI guardado antes que su metadata). El tipo
        /// de comprobante se guarda también en TipoDeComprobante, que es la columna del filtro por
        /// tipo del listado paginado.
        /// </summary>
        public const string _qInsertarDocumentosRecibidos = @"
            INSERT OR IGNORE INTO DocumentosRecibidos (
                Uuid, RfcEmisor, NombreEmisor, RfcReceptor, NombreReceptor, RfcPac,
                FechaEmision, FechaCertificacionSat, Monto, EfectoComprobante, TipoDeComprobante,
                Estatus, FechaCancelacion, EstadoCancelacion,
                DownloadGuid, PackageId, GuidCompany,
                EstatusDescarga, EsEmitidos, EsRecibidos, Error, DirectorioArchivo,
                Referencia, Observaciones, Proceso, Responsable,
                UrlDescarga, DSLID, FechaScrapLimite, ScrapWaitLink
            ) VALUES (
                @Uuid, @RfcEmisor, @NombreEmisor, @RfcReceptor, @NombreReceptor, @RfcPac,
                @FechaEmision, @FechaCertificacionSat, @Monto, @EfectoComprobante, @EfectoComprobante,
                @Estatus, @FechaCancelacion, @EstadoCancelacion,
                @DownloadGuid, @PackageId, @CompanyGuid,
                @EstatusDescarga, @EsEmitidos, @EsRecibidos, @Error, @DirectorioArchivo,
                @Referencia, @Observaciones, @Proceso, @Responsable,
                @UrlDescarga, @DSLID, @FechaScrapLimite, @ScrapWaitLink
            )
            ON CONFLICT (Uuid, PackageId) DO UPDATE SET Estatus = COALESCE(DocumentosRecibidos.Estatus, excluded.Estatus)";

        public const string _qActualizarDocumentoRespaldo = @"
            UPDATE DocumentosRecibidos
            SET Referencia = @Referencia,
                Responsable = @Responsable,
                Proceso = @Proceso,
                Observaciones = @Observaciones
            WHERE Id = @Id";

        /// <summary>
        /// El envío en lote reemplaza el texto COALESCE(@EstatusDescarga, EstatusDescarga) por su
        /// propia regla; debe quedar escrito igual.
        /// </summary>
        public const string _qActualizarEstatusDescargaDocumentoRecibido = @"
            UPDATE DocumentosRecibidos
            SET EstatusDescarga = COALESCE(@EstatusDescarga, EstatusDescarga),
                [ADD] = @ADD
            WHERE Id = @Id";

        public const string _qActualizarUrldescargaDocumentoRecibido = @"
            UPDATE DocumentosRecibidos
            SET UrlDescarga = @UrlDescarga
            WHERE Id = @Id";

        public const string _qActualizarScrapWaitLinkDocumentoRecibido = @"
            UPDATE DocumentosRecibidos
            SET ScrapWaitLink = @ScrapWaitLink
            WHERE Id = @Id";
    }
}
