/*
 * Creates and upgrades the SQLite schemas: one shared Master.db catalog under _basePath, and one
 * database per company inside a folder named from the sanitized RFC. EnsureMasterDatabaseAsync and
 * EnsureCompanyDatabaseAsync check whether the file exists. A missing file is built from a full
 * CREATE ... IF NOT EXISTS script. An existing master file gets any missing CompaniesData columns,
 * and an existing company file runs UpgradeDatabase once per factory instance. Master work is
 * serialized by _masterLock and company work by the semaphore from LockCompanyAsync, with a second
 * existence check after each lock is taken.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Data.SQLite;
using Dapper;

namespace IxreNex.DataStorage.Infrastructure.Data;

/// <summary>
/// Database schema initialization and maintenance — partial of SqliteDbFactory.
/// </summary>
public sealed partial class SqliteDbFactory
{
    /// <summary>
    /// Asegura que la base de datos Master esté preparada y actualizada
    /// </summary>
    public async Task EnsureMasterDatabaseAsync(CancellationToken cancellationToken = default)
    {
        // Same path that GetMasterConnectionAsync builds, so both agree on where Master.db lives.
        var masterPath = Path.Combine(_basePath, MasterDbName);

        // Held across the whole check-and-act, so creation and migration never overlap with the
        // creation path in GetMasterConnectionAsync, which waits on the same semaphore. A
        // cancellation while waiting throws before the try, so the finally never releases a slot
        // that was not taken.
        await _masterLock.WaitAsync(cancellationToken);
        try
        {
            // Evaluated under the lock, so two concurrent callers cannot both run
            // InitializeMasterDb.
            if (!File.Exists(masterPath))
            {
                // A new file gets the full current schema, including every column the migration
                // adds, so no migration is needed on this call.
                await InitializeMasterDb(masterPath, cancellationToken);
            }
            else
            {
                // ApplyMasterMigrationsAsync connects through GetMasterConnectionAsync, which
                // waits on _masterLock only when Master.db is missing. On this branch the file
                // exists, so the semaphore held here is not awaited a second time.
                await ApplyMasterMigrationsAsync(masterPath, cancellationToken);
            }
        }
        finally
        {
            // Released on every path, including a thrown InitializeMasterDb; migration errors
            // never reach this point because ApplyMasterMigrationsAsync catches them.
            _masterLock.Release();
        }
    }

    /// <summary>
    /// Aplica migraciones a la base Master (añadir columnas que faltan, etc.)
    /// </summary>
    private async Task ApplyMasterMigrationsAsync(string masterPath, CancellationToken cancellationToken)
    {
        // The whole body is inside the try. Any failure, including a missing CompaniesData table,
        // is written to the console and swallowed, so the caller of EnsureMasterDatabaseAsync
        // never sees it.
        try
        {
            using var conn = await GetMasterConnectionAsync(cancellationToken);

            var existingColumns = await conn.QueryAsync<string>(
                "SELECT name FROM pragma_table_info('CompaniesData')");
            // Materialized once; every check below tests this snapshot and not the live table.
            var columnsList = existingColumns.ToList();

            // Counts only the columns added by this call. For example, an older file lacking
            // AddSchemaVersion and SchemaUpdateAttempts ends with 2 and prints the summary line.
            var migrationCount = 0;

            // Each check-and-ALTER pair stands alone and runs as its own statement. Columns added
            // before a failure stay, and a later call adds only those still missing. No check
            // depends on another, so their order does not matter.
            if (!columnsList.Contains("DocumentosMigrados"))
            {
                // With DEFAULT 0, existing rows read 0 for the new column and need no backfill.
                await conn.ExecuteAsync("ALTER TABLE CompaniesData ADD COLUMN DocumentosMigrados INTEGER DEFAULT 0");
                migrationCount++;
            }

            // Same pattern as above: a missing column is added and counted.
            if (!columnsList.Contains("MigracionIntentos"))
            {
                await conn.ExecuteAsync("ALTER TABLE CompaniesData ADD COLUMN MigracionIntentos INTEGER DEFAULT 0");
                migrationCount++;
            }

            if (!columnsList.Contains("VotoFielInvalida"))
            {
                // No default is given, so existing rows read NULL for this column.
                await conn.ExecuteAsync("ALTER TABLE CompaniesData ADD COLUMN VotoFielInvalida TEXT NULL");
                migrationCount++;
            }

            // Agregar AddSchemaVersion y SchemaUpdateAttempts a CompaniesData
            if (!columnsList.Contains("AddSchemaVersion"))
            {
                // No default is given here either, so existing rows read NULL for AddSchemaVersion
                // until something writes it.
                await conn.ExecuteAsync("ALTER TABLE CompaniesData ADD COLUMN AddSchemaVersion TEXT");
                migrationCount++;
                Console.WriteLine($"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} [MASTER-MIGRATION] Columna AddSchemaVersion agregada a CompaniesData.");
            }

            if (!columnsList.Contains("SchemaUpdateAttempts"))
            {
                await conn.ExecuteAsync("ALTER TABLE CompaniesData ADD COLUMN SchemaUpdateAttempts INTEGER DEFAULT 0");
                migrationCount++;
                Console.WriteLine($"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} [MASTER-MIGRATION] Columna SchemaUpdateAttempts agregada a CompaniesData.");
            }

            // Agregar FielStatusCode a CompaniesData
            if (!columnsList.Contains("FielStatusCode"))
            {
                // Last column check; a column added to the master script must also get a check
                // here, or older files will never receive it.
                await conn.ExecuteAsync("ALTER TABLE CompaniesData ADD COLUMN FielStatusCode TEXT NULL");
                migrationCount++;
            }

            if (migrationCount > 0)
            {
                // Printed once per call, and only when at least one column was added.
                Console.WriteLine($"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} [MASTER-MIGRATION] {migrationCount} columna(s) migrada(s) en Master.db.");
            }
        }
        catch (Exception ex)
        {
            // Capturar y registrar excepciones de migración para visibilidad
            Console.WriteLine($"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} [MASTER-MIGRATION] Error en migración: {ex.Message}");
        }
    }

    /// <summary>
    /// Asegura que la base de datos de una empresa esté preparada y actualizada
    /// 1. Crear DB si no existe (con lock)
    /// 2. Aplicar migraciones (primera vez, con lock)
    /// </summary>
    public async Task EnsureCompanyDatabaseAsync(string rfc, Guid companyGuid, CancellationToken cancellationToken = default)
    {
        // GetCompanyDbPath throws ArgumentException for a null or blank RFC before any file work.
        // Characters that are invalid in file names become '_'; for example "AB/C" gives the
        // folder "AB_C".
        var companyPath = GetCompanyDbPath(rfc, companyGuid);

        // Crear carpeta si no existe
        var directory = Path.GetDirectoryName(companyPath);
        // The folder is created before the existence check, so InitializeCompanyDb can create the
        // file inside it.
        if (!string.IsNullOrEmpty(directory))
        {
            // Does nothing when the folder already exists, so running it on every call is
            // harmless.
            Directory.CreateDirectory(directory);
        }

        // This first check takes no lock, so the usual case of an existing file does not wait on
        // the company semaphore.
        if (!File.Exists(companyPath))
        {
            // 🔒 LOCK BREVE: Solo para crear la DB inicial
            using var initLock = await LockCompanyAsync(rfc, companyGuid, cancellationToken);
            // Second check under the lock: another caller holding it may have created the file
            // while this one waited.
            if (!File.Exists(companyPath))
            {
                // The script uses only IF NOT EXISTS, so running it on a partly built file adds
                // only what is missing.
                await InitializeCompanyDb(rfc, companyGuid, companyPath, cancellationToken);
            }
            // Returns without running UpgradeDatabase and without recording migrationKey, so the
            // next call for this company takes the lock and runs UpgradeDatabase once.
            return;
        }

        // Same format as the company lock key, built from the raw RFC and the GUID as 32 hex
        // digits.
        var migrationKey = $"{rfc}_{companyGuid:N}";
        
        // Verificar si ya migró esta empresa (thread-safe)
        if (_migratedCompanies.ContainsKey(migrationKey))
        {
            // Ya migrada, no hacer nada
            return;
        }

        // PRIMERA VEZ: Aplicar migraciones con lock
        using (var migrationLock = await LockCompanyAsync(rfc, companyGuid, cancellationToken))
        {
            // Rechecked under the lock, so a caller that waited behind the one that migrated
            // returns here instead of migrating again.
            if (_migratedCompanies.ContainsKey(migrationKey))
            {
                // The using block still releases the company lock on this early return.
                return;
            }
            // GetCompanyConnectionAsync takes no company lock, so calling it while holding that
            // lock does not wait on itself. The connection is disposed when the using block ends,
            // before the lock is released.
            using var conn = await GetCompanyConnectionAsync(rfc, companyGuid, cancellationToken);
            // Constructing UpgradeDatabase with the open connection is the migration step. If it
            // throws, the key below is not recorded, the using still releases the lock, and a
            // later call retries.
            new Migrations.UpgradeDatabase(conn);
            // Recorded only after success. The dictionary belongs to this factory instance, so a
            // new instance or process runs migrations again for each company.
            _migratedCompanies.TryAdd(migrationKey, 1);
        } // 🔓 Lock de migración se libera automáticamente aquí
    }

    /// <summary>
    /// Inicializa la base de datos Master con estructura vacía
    /// </summary>
    private async Task InitializeMasterDb(string path, CancellationToken cancellationToken)
    {
        // Uses its own connection string instead of CreateConnection: CacheSize is 4000 rather
        // than 2000, and there are no Flags and no StateChange handler. This connection is
        // therefore not counted in _connectionCounters, and OptimizePerformance is not applied to
        // it.
        var connString = new SQLiteConnectionStringBuilder
        {
            DataSource = path,
            Version = 3,
            JournalMode = SQLiteJournalModeEnum.Wal,
            SyncMode = SynchronizationModes.Normal,
            ForeignKeys = true,
            PageSize = 4096,
            CacheSize = 4000,
            Pooling = true,
            DefaultTimeout = 60
        }.ToString();

        // Disposed when the method returns, closing the file before GetMasterConnectionAsync opens
        // its own connection.
        using var conn = new SQLiteConnection(connString);
        // Opening creates Master.db when it is missing, so the file exists from this point on.
        await conn.OpenAsync(cancellationToken);

        // One command holding many statements, run in order without an explicit transaction. Every
        // CREATE uses IF NOT EXISTS, so rerunning it on an existing file changes nothing.
        // journal_mode WAL is stored in the file, so later connections also use WAL. Inside the
        // verbatim string "" is a single quote, so UltimoEstatusFiel defaults to '<span
        // class="EstatusRed">No Ubicado</span>'. FielRow and DownloadScrappRequest cascade from
        // CompaniesData.CompanyGuid only on connections with foreign_keys on, which both
        // connection builders set.
        await conn.ExecuteAsync(@"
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
        ",
        cancellationToken);
    }

    /// <summary>
    /// Inicializa la base de datos de una empresa con estructura vacía
    /// </summary>
    private async Task InitializeCompanyDb(string rfc, Guid guid, string path, CancellationToken cancellationToken)
    {
        // Built through CreateConnection, so it is counted under storage_<guid>.db while open, but
        // OptimizePerformance is not applied to it.
        using var conn = CreateConnection(path);
        await conn.OpenAsync(cancellationToken);

        // Same idempotent multi-statement pattern as the master script. The package and both
        // document tables reference DownloadRequest.DownloadGUID, and the document tables also
        // reference DownloadReqPackage.Id, all with cascade, so deleting a request removes its
        // packages and documents when foreign_keys is on. [ADD] is bracketed because ADD is an SQL
        // keyword. SQLite treats NULLs as distinct in UNIQUE (Uuid, PackageId), so equal Uuids
        // with a NULL PackageId do not conflict. The partial indexes cover only unprocessed
        // notifications, pending retries and rows with [ADD] = 0.
        await conn.ExecuteAsync(@"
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

                -- Columnas que escriben PaquetesRepository (base única) y PaquetesRepository.3
                NumeroPaquete INTEGER,
                CreadoEl TEXT,
                UrlsJson TEXT,
                TotalDocCompletados INTEGER,
                IsCFDIDescargado INTEGER DEFAULT 0,
                IsMetadataDescargada INTEGER DEFAULT 0,
                CodigoEstatus INTEGER,
                CodigoEstatusCFDI INTEGER,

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
                TipoComprobante TEXT,               -- Lo filtra DownloadReqDocument.GetByPackageIdPagedAsync

                CONSTRAINT UQ_Doc_Uuid_Package UNIQUE (Uuid, PackageId),
                
                FOREIGN KEY(DownloadGuid)
                    REFERENCES DownloadRequest(DownloadGUID)
                    ON DELETE CASCADE ON UPDATE CASCADE,
                FOREIGN KEY(PackageId)
                    REFERENCES DownloadReqPackage(Id)
                    ON DELETE CASCADE ON UPDATE CASCADE

            );

       -- 3b. Documentos recibidos: los documentos que guarda y lee IDownloadReqDocument
       --     (IxreNex.Common.Constants.QueriesNames); mismas columnas que DownloadReqDocument
       --     más el semáforo, el tipo de comprobante y los datos leídos del CFDI.
            CREATE TABLE IF NOT EXISTS DocumentosRecibidos (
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
                TipoDeComprobante TEXT,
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
                ColorSemaforo TEXT,
                EstatusSemaforo TEXT,
                ParsedData TEXT,

                CONSTRAINT UQ_DocRec_Uuid_Package UNIQUE (Uuid, PackageId),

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

        CREATE INDEX IF NOT EXISTS IX_DocRec_DownloadGuid_FechaEmision ON DocumentosRecibidos(DownloadGuid, FechaEmision);
        CREATE INDEX IF NOT EXISTS IX_DocRec_Package ON DocumentosRecibidos(PackageId);
        CREATE INDEX IF NOT EXISTS IX_DocRec_ADD_Estatus ON DocumentosRecibidos([ADD], EstatusDescarga) WHERE [ADD] = 0;
        ",
        cancellationToken);
    }
}
