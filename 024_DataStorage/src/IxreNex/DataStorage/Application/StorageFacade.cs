/*
 * Builds one storage entry point over a SQLite factory. The constructor checks the factory and
 * hands that same instance to each repository it creates, so they all share one factory. The class
 * is partial, implements IDisposable with a flag to track disposal, and owns a cancellation
 * source.
 */
using System;
using System.Threading;
using IxreNex.DataStorage.Infrastructure.Data;
using IxreNex.DataStorage.Infrastructure.Repositories;
using IxreNex.Models.Storage.Data;

namespace IxreNex.DataStorage.Application
{
    public partial class StorageFacade : IStorageFacade, IDisposable
    {
        private readonly SqliteDbFactory _dbFactory;
        private readonly CancellationTokenSource _cts;
        private bool _disposed;

        // Repositorios
        private readonly CompanyRepository _companies;
        private readonly FielRepository _fiel;
        private readonly ADDListRepository _addList;
        private readonly ScrappRequestRepository _scrappRequests;
        private readonly DownloadReqDocument _downloads;
        private readonly SolicitudesRepository _solicitudes;
        private readonly PaquetesRepository _paquetes;

        public StorageFacade(SqliteDbFactory dbFactory)
        {
            // A null factory fails here, before any repository is built.
            _dbFactory = dbFactory ?? throw new ArgumentNullException(nameof(dbFactory));
            _cts = new CancellationTokenSource();

            // Inicializar repositorios
            _companies = new CompanyRepository(_dbFactory);
            _fiel = new FielRepository(_dbFactory);
            _addList = new ADDListRepository(_dbFactory);
            _scrappRequests = new ScrappRequestRepository(_dbFactory);
            _downloads = new DownloadReqDocument(_dbFactory);
            _solicitudes = new SolicitudesRepository(_dbFactory);
            _paquetes = new PaquetesRepository(_dbFactory);
        }

        private void LogTrace(string metodo, string rfc, long ms)
        {
            // Any exception raised while reading the stack is caught, so tracing cannot fail the
            // calling operation.
            try
            {
                // Obtiene el nombre del método real que llamó a LogTrace
                var trace = new System.Diagnostics.StackTrace();
                // Frame 0 is LogTrace itself, so frame 1 is its caller. The null-conditionals
                // yield null instead of throwing when no frame or method is available.
                var caller = trace.GetFrame(1)?.GetMethod()?.Name;
                long elapsed = ms;
                _ = 0L;
            }
            catch { }
        }
    }
}
