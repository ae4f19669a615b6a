using System;
using System.IO;
using IxreNex.DataStorage.Application;
using IxreNex.DataStorage.Infrastructure.Data;
using IxreNex.Models.Storage.Data;

namespace IxreNex.Tests
{
    /// <summary>
    /// The storage of 024 built the way the service's start builds it, on a temporary folder:
    /// one SqliteDbFactory shared by the write and the read facade.
    /// </summary>
    public sealed class StorageTestStore : IDisposable
    {
        public string BasePath { get; }
        public SqliteDbFactory Factory { get; }
        public IStorageFacade Storage { get; }
        public IStorageQueryFacade Query { get; }

        public StorageTestStore()
        {
            // A unique folder per instance, so tests never share SQLite files.
            BasePath = Path.Combine(Path.GetTempPath(), "ixrenex-storage-" + Guid.NewGuid().ToString("N"));
            Factory = new SqliteDbFactory(BasePath);
            Storage = new StorageFacade(Factory);
            Query = new StorageQueryFacade(Factory);
            // A constructor cannot await, so this blocks. Master.db has to exist before any test
            // writes.
            Storage.EnsureMasterDatabaseAsync().GetAwaiter().GetResult();
        }

        public static CompaniesData Company(string rfc, string nombre = "Empresa de prueba") => new CompaniesData
        {
            CompanyGuid = Guid.NewGuid(),
            RFC = rfc,
            Nombre = nombre,
            Alias = nombre,
            EsActiva = true,
            IncluyeEmitidos = true,
            IncluyeRecibidos = true,
            FechaCreacion = new DateTime(2024, 1, 2, 3, 4, 5)
        };

        public void Dispose()
        {
            Storage.Dispose();
            Factory.Dispose();
            // Pooled connections keep the database files open. Without clearing them, the folder
            // delete fails.
            System.Data.SQLite.SQLiteConnection.ClearAllPools();
            // A file still locked only leaves the folder behind and never fails the test.
            try { Directory.Delete(BasePath, true); } catch (IOException) { }
        }
    }
}
