namespace IxreNex.DataStorage.Infrastructure.Data.Scripts
{
    /// <summary>
    /// Schema SQL para la base de datos de descargas.
    /// Contiene tablas: DownloadRequest, DownloadReqPackage, DownloadReqDocument, CompanyNotificationQueue.
    /// Incluye PRAGMA optimizadas para concurrencia: WAL, synchronous NORMAL, foreign_keys ON.
    /// </summary>
    public static class DownloadSqliteSchema
    {
        /// <summary>
        /// Script de creación de tablas de descargas.
        /// Define: DownloadRequest (solicitudes), DownloadReqPackage (paquetes SAT),
        /// DownloadReqDocument (CFDIs), CompanyNotificationQueue (notificaciones).
        /// </summary>
        public const string CreateDownloadTables = @"
        PRAGMA journal_mode = WAL;
        PRAGMA synchronous = NORMAL;
        PRAGMA foreign_keys = ON; 

        CREATE TABLE IF NOT EXISTS _VersionInfo (
            Version INTEGER PRIMARY KEY,
            AppliedDate TEXT NOT NULL
        );
      
        -- 1. Tabla de Solicitudes (DownloadRequest)
            CREATE TABLE IF NOT EXISTS DownloadRequest (
                Id INTEGER PRIMARY KEY AUTOINCREMENT,
                DownloadGUID TEXT UNIQUE NOT NULL, 
                GuidCompany TEXT NOT NULL,
                Rfc TEXT, 
                DSLID TEXT,

                FechaSolicitud TEXT DEFAULT (datetime('now')),
                FechaInicial TEXT,
                FechaFinal TEXT,

                EstatusDescarga TEXT, 
                Progress TEXT,       
                Estatus TEXT,         

                SoloElementosCancelados INTEGER DEFAULT 0,
                TotalDocumentos INTEGER,
                TotalRecibidos INTEGER,
                TotalEmitidos INTEGER,
    
                -- Campos faltantes agregados
                Error TEXT,
                FechaError TEXT,
                IncluyeRecibidos INTEGER DEFAULT 0,
                IncluyeEmitidos INTEGER DEFAULT 0,
                ProgressRecibidos TEXT,
                ProgressEmitidos TEXT,
                ReintentarDespuesde TEXT,       
    
                Directorio TEXT,
                Prioridad INTEGER
                 
            );

        -- 2. Tabla de Paquetes (DownloadReqPackage)
            CREATE TABLE IF NOT EXISTS DownloadReqPackage (
                Id INTEGER PRIMARY KEY AUTOINCREMENT,
                DownloadGuid TEXT NOT NULL,
                GuidCompany TEXT,

                SATMetadataRequestId TEXT,
                SATMetadataPackageId TEXT,
                SATMetadataCodigoSolicitud INTEGER,

                SATCfdiRequestId TEXT,
                SATCfdiPackageId TEXT,
                SATCfdiCodigoSolicitud INTEGER,

                PlatformRequestId TEXT,
                PlatformCodigoSolicitud INTEGER,
                
                EsEmitidos INTEGER,
                EsRecibidos INTEGER,

                EstatusDescarga INTEGER,
                UltimoIntento TEXT,
                TotalDocumentos INTEGER,
                DocumentosCompletados INTEGER,
                MetadataRetryCount INTEGER DEFAULT 0,
                MetadataScrappRetryCount INTEGER DEFAULT 0,     
                Prioridad INTEGER DEFAULT 0,                     
                UsarScrapp INTEGER DEFAULT 0,            
                EsMetadataDescargada INTEGER DEFAULT 0,
                EsCfdiDescargado INTEGER DEFAULT 0,
    
              
                Mensaje TEXT,                                   
                ErrorenFiel INTEGER DEFAULT 0,                  
                ReintenarDespuesde TEXT,                        
                FechaSolicitud TEXT DEFAULT (datetime('now')),  

                FOREIGN KEY(DownloadGuid) 
                    REFERENCES DownloadRequest(DownloadGUID) 
                    ON DELETE CASCADE                    
                    ON UPDATE CASCADE
            );

       -- 3. Tabla de Documentos (DownloadReqDocument)
            CREATE TABLE IF NOT EXISTS DownloadReqDocument (
                Id INTEGER PRIMARY KEY AUTOINCREMENT,      
                Uuid TEXT NOT NULL,   
                PackageId INTEGER,    

                DownloadGuid TEXT,    
                GuidCompany TEXT,
                RfcEmisor TEXT,
                NombreEmisor TEXT,
                RfcReceptor TEXT,
                NombreReceptor TEXT,
                RfcPac TEXT,
                FechaEmision TEXT,
                FechaCertificacionSat TEXT,
                Monto TEXT,                 
                EfectoComprobante TEXT,     
                Estatus TEXT,               
                FechaCancelacion TEXT,      
                EstadoCancelacion TEXT,
                EstatusDescarga TEXT,       
                EsEmitidos INTEGER,
                EsRecibidos INTEGER,
                Error TEXT,               
                DirectorioArchivo TEXT,
                Referencia TEXT,           
                Observaciones TEXT,       
                Proceso TEXT,               
                Responsable TEXT,            
                [ADD] INTEGER DEFAULT 0,    
                ADDRetryCount INTEGER DEFAULT 0,
                UrlDescarga TEXT,           
                ScrapWaitLink INTEGER DEFAULT 0, 
                DSLID TEXT,
                ScrapLimite INTEGER DEFAULT 0,    
                FechaScrapLimite TEXT,         

                CONSTRAINT UQ_Doc_Uuid_Package UNIQUE (Uuid, PackageId),
                
                FOREIGN KEY(DownloadGuid)
                    REFERENCES DownloadRequest(DownloadGUID)
                    ON DELETE CASCADE ON UPDATE CASCADE,
                FOREIGN KEY(PackageId)
                    REFERENCES DownloadReqPackage(Id)
                    ON DELETE CASCADE ON UPDATE CASCADE

            );


        -- 4. Tabla de Notificaciones por empresa
        CREATE TABLE IF NOT EXISTS CompanyNotificationQueue (
            Id INTEGER PRIMARY KEY AUTOINCREMENT,
            NotificationId TEXT UNIQUE NOT NULL,
            Tipo TEXT NOT NULL,
            Datos TEXT NOT NULL,
            Prioridad INTEGER DEFAULT 0,
            CreadoEn TEXT NOT NULL,
            ProcesadoEn TEXT NULL,
            Reintentos INTEGER DEFAULT 0,
            Error TEXT NULL
        );

        CREATE INDEX IF NOT EXISTS IX_CompanyNotification_NoProcesadas ON CompanyNotificationQueue(ProcesadoEn, Prioridad) WHERE ProcesadoEn IS NULL;
        CREATE INDEX IF NOT EXISTS IX_Doc_Uuid ON DownloadReqDocument(Uuid);
        CREATE INDEX IF NOT EXISTS IX_Doc_Package ON DownloadReqDocument(PackageId);
        CREATE INDEX IF NOT EXISTS IX_Doc_Download ON DownloadReqDocument(DownloadGuid);
        CREATE INDEX IF NOT EXISTS IX_Doc_RfcEmisor ON DownloadReqDocument(RfcEmisor);
        CREATE INDEX IF NOT EXISTS IX_Doc_RfcReceptor ON DownloadReqDocument(RfcReceptor);
        CREATE INDEX IF NOT EXISTS IX_Doc_Fecha_RfcEmisor ON DownloadReqDocument(FechaEmision, RfcEmisor);
        CREATE INDEX IF NOT EXISTS IX_Doc_Fecha_RfcReceptor ON DownloadReqDocument(FechaEmision, RfcReceptor);
        CREATE INDEX IF NOT EXISTS IX_DownloadReqPackage_DownloadGuid ON DownloadReqPackage(DownloadGuid);
        CREATE INDEX IF NOT EXISTS IX_DownloadRequest_FechaSolicitud ON DownloadRequest(FechaSolicitud DESC);
        CREATE INDEX IF NOT EXISTS IX_DownloadRequest_EstatusDescarga ON DownloadRequest(EstatusDescarga);

        CREATE INDEX IF NOT EXISTS IX_DownloadRequest_Company_Fecha ON DownloadRequest(GuidCompany, FechaSolicitud DESC);
        CREATE INDEX IF NOT EXISTS IX_DownloadRequest_DSLID ON DownloadRequest(DSLID);
        CREATE INDEX IF NOT EXISTS IX_DownloadRequest_Reintento ON DownloadRequest(ReintentarDespuesde) WHERE ReintentarDespuesde IS NOT NULL;
        CREATE INDEX IF NOT EXISTS IX_Doc_ADD_Estatus_Fecha ON DownloadReqDocument([ADD], EstatusDescarga, FechaEmision) WHERE [ADD] = 0;
        CREATE INDEX IF NOT EXISTS IX_Doc_GuidCompany ON DownloadReqDocument(GuidCompany);
        CREATE INDEX IF NOT EXISTS IX_Doc_Package_Estatus ON DownloadReqDocument(PackageId, EstatusDescarga);
        CREATE INDEX IF NOT EXISTS IX_Package_Estatus_Prioridad ON DownloadReqPackage(EstatusDescarga, Prioridad);
        CREATE INDEX IF NOT EXISTS IX_Package_RetryCount ON DownloadReqPackage(MetadataRetryCount, MetadataScrappRetryCount);

        -- Índice compuesto para consultas paginadas con filtro por solicitud y orden por fecha
        CREATE INDEX IF NOT EXISTS IX_Doc_DownloadGuid_FechaEmision ON DownloadReqDocument(DownloadGuid, FechaEmision);

        -- Índice para filtrado por tipo de documento (EfectoComprobante: Ingreso, Egreso, Traslado, Pago, Nómina)
        CREATE INDEX IF NOT EXISTS IX_Doc_EfectoComprobante ON DownloadReqDocument(EfectoComprobante);
        ";
    }
}
