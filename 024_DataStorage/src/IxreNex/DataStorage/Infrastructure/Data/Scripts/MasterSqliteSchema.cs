namespace IxreNex.DataStorage.Infrastructure.Data.Scripts
{
    /// <summary>
    /// Schema SQL para la base de datos maestra.
    /// Contiene tablas: CompaniesData, FielRow, ADDList, DownloadScrappRequest, MasterNotificationQueue.
    /// Incluye PRAGMA optimizadas para concurrencia: WAL, foreign_keys ON.
    /// </summary>
    public static class MasterSqliteSchema
    {
        /// <summary>
        /// Script de creación de tablas maestras.
        /// Define: CompaniesData (catálogo de empresas), FielRow (certificados FIEL),
        /// ADDList (lista ADD), DownloadScrappRequest (solicitudes de scrapping),
        /// MasterNotificationQueue (notificaciones).
        /// </summary>
        public const string CreateMasterTables = @"
        PRAGMA journal_mode = WAL;        
        PRAGMA foreign_keys = ON; 

        -- 1. Tabla de Versión (Siempre es bueno tenerla al principio)
        CREATE TABLE IF NOT EXISTS _VersionInfo (
            Version INTEGER PRIMARY KEY,
            AppliedDate TEXT NOT NULL
        );

        -- 2. Catálogo Maestro de Empresas
        CREATE TABLE IF NOT EXISTS CompaniesData (
            Id INTEGER PRIMARY KEY AUTOINCREMENT,
            CompanyGuid TEXT UNIQUE NOT NULL, -- Identificador único 
            RFC TEXT NOT NULL,                -- El RFC puede repetirse en diferentes CompanyGuid
            Nombre TEXT,
            Alias TEXT,
            EsDescargaAutomatica INTEGER DEFAULT 0,
            IncluyeEmitidos INTEGER DEFAULT 1,
            IncluyeRecibidos INTEGER DEFAULT 1,
            RutaDescargados TEXT,
            DSLID TEXT,                       -- Agregado aquí para simplificar
            EsActiva INTEGER DEFAULT 1,
            EsFavorita INTEGER DEFAULT 0,
            TieneFIEL INTEGER DEFAULT 0,
            FechaCreacion TEXT DEFAULT (datetime('now')),

            UltimoMensajeEstatus TEXT DEFAULT 'Sin solicitudes',  
            FechaUltimaDescarga TEXT,                             
            TienePendientes INTEGER DEFAULT 0,                   
            UltimoDownloadGuid TEXT,
            
            FechaUltimoEstatusFiel TEXT,
            UltimoEstatusFiel TEXT DEFAULT '<span class=""EstatusRed"">No Ubicado</span>',

            DocumentosMigrados INTEGER DEFAULT 0,
            MigracionIntentos INTEGER DEFAULT 0,

            AddSchemaVersion TEXT,
            SchemaUpdateAttempts INTEGER DEFAULT 0,

            VotoFielInvalida TEXT NULL,
            FielStatusCode TEXT NULL

        );

        -- 3. FIEL (Relación 1 a 1 con CompanyGuid)
        CREATE TABLE IF NOT EXISTS FielRow (
            CompanyGuid TEXT PRIMARY KEY,     -- 1 a 1: Una Fiel por cada CompanyGuid
            RFC TEXT,
            CertificateName TEXT,
            CertificateFullPath TEXT,
            KeyName TEXT,
            KeyFullPath TEXT,
            Password TEXT,                    -- CIFRADO
            FechaVencimiento TEXT NULL,
            AskedToConvert INTEGER DEFAULT 0,
            FOREIGN KEY(CompanyGuid) 
                REFERENCES CompaniesData(CompanyGuid) 
                ON DELETE CASCADE
                ON UPDATE CASCADE
        );

        -- 4. Lista ADD
        CREATE TABLE IF NOT EXISTS ADDList (
            DSLID TEXT PRIMARY KEY,
            RFC TEXT NOT NULL
        );

        -- 5. Peticiones de Scrapping
        CREATE TABLE IF NOT EXISTS DownloadScrappRequest (
            Id INTEGER PRIMARY KEY AUTOINCREMENT,
            CompanyGuid TEXT NOT NULL,
            Fecha TEXT,
            UltimaSolicitud TEXT,
            TotalSolicitudes INTEGER,
            Rfc TEXT,                         -- Informativo, el control es por CompanyGuid
            
            FOREIGN KEY(CompanyGuid) 
                REFERENCES CompaniesData(CompanyGuid)
                ON DELETE CASCADE
                ON UPDATE CASCADE      
                

        );

        -- 6. Tabla de Notificaciones para el maestro (opcional)
        CREATE TABLE IF NOT EXISTS MasterNotificationQueue (
                Id INTEGER PRIMARY KEY AUTOINCREMENT,
                NotificationId TEXT UNIQUE NOT NULL,
                Tipo TEXT NOT NULL,
                Datos TEXT NOT NULL,
                CompanyGuid TEXT,                    -- NULL si es notificación global
                Prioridad INTEGER DEFAULT 0,          -- 0=normal, 1=alta
                CreadoEn TEXT NOT NULL,
                ProcesadoEn TEXT NULL,
                Reintentos INTEGER DEFAULT 0,
                Error TEXT NULL
            );

     
        CREATE INDEX IF NOT EXISTS IX_MasterNotification_NoProcesadas ON MasterNotificationQueue(ProcesadoEn, Prioridad) WHERE ProcesadoEn IS NULL;
        CREATE INDEX IF NOT EXISTS IX_Companies_RFC ON CompaniesData(RFC);
        CREATE INDEX IF NOT EXISTS IX_Companies_UI_List ON CompaniesData(EsFavorita DESC, RFC ASC);
        CREATE INDEX IF NOT EXISTS IX_Scrapp_Company ON DownloadScrappRequest(CompanyGuid);
        
        
        CREATE INDEX IF NOT EXISTS IX_Companies_DSLID ON CompaniesData(DSLID);
        CREATE INDEX IF NOT EXISTS IX_Companies_Activa_Favorita ON CompaniesData(EsActiva, EsFavorita);
        CREATE INDEX IF NOT EXISTS IX_Companies_Alias ON CompaniesData(Alias);
        CREATE INDEX IF NOT EXISTS IX_Companies_FechaCreacion ON CompaniesData(FechaCreacion DESC);
        CREATE INDEX IF NOT EXISTS IX_Scrapp_Company_Fecha ON DownloadScrappRequest(CompanyGuid, Fecha DESC);
        CREATE INDEX IF NOT EXISTS IX_ADDList_RFC ON ADDList(RFC);
        ";
    }
}
