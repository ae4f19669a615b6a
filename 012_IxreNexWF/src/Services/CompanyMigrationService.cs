using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using SyvaTec.Storage;
using IxreNex.ADD.Entities;
using IxreNex.Schemas.ADD;
using IxreNex.Schemas.Storage;
using IxreNex.WF.Utils;
using IxreNex.WF.Services;
using IxreNex.Logger;


namespace IxreNex.WF.Services
{
    public static class CompanyMigrationService
    {
        /// <summary>
        /// Handlers may be called from worker threads of the parallel loop, so a form that handles
        /// this event has to switch back to its UI thread.
        /// </summary>
        public static event Action<string> MigrationProgressUpdated;

        /// <summary>
        /// 1) Recolecta RFCs en la tabla FIEL que no existen en Companies.
        /// 2) Las marca como ya consultadas para convertirlas en "Empresas".
        /// </summary>
        public static List<string> GetUnconvertedFielRFCs()
        {
            var fielsAll = DataRepoManager.Instance.GetAllFiels();
            var companyRFCs = new HashSet<string>(
                DataRepoManager.Instance.GetAllCompanies()
                    .Select(c => c.RFC),
                StringComparer.OrdinalIgnoreCase
            );

            // A FIEL counts as unconverted only when its Id matches no company RFC, compared
            // without regard to case, and it has not already been marked with -100.
            var unconvertedList = fielsAll
                .Where(f => !companyRFCs.Contains(f.Id)
                            && f.AskedToConvert != -100)
                .ToList();

            if (unconvertedList.Any())
            {
                // The rows are marked before their RFCs are returned, so a later call will not
                // offer them again even if the caller creates no company.
                MarkFielsAsRequestedToConvert(unconvertedList);
                return unconvertedList
                    .Select(f => f.Id)
                    .ToList();
            }

                else
                {
                  // Callers get null, not an empty list, when nothing is left to convert.
                  return null;
                }
        }

        public static void MarkFielsAsRequestedToConvert(IEnumerable<FielRow> fielList)
        {
            foreach (var fiel in fielList)
            {
                // -100 is the marker that GetUnconvertedFielRFCs filters on, so a FIEL saved with
                // this value is never returned by it again.
                fiel.AskedToConvert = -100;
                DataRepoManager.Instance.UpdateFiel(fiel); // Asegura la actualización en la BD
            }
        }

        /// <summary>
        /// Importa a la BD las RFCs de "rfcs" como Empresas nuevas 
        /// si no existían previamente (y usa el FIEL, si existe).
        /// </summary>
        public static bool ImportCompaniesFromRFCList(List<string> rfcs)
        {

        bool blnSucceded=false;
  
            var companyAdminService = new CompanyManagementService();

            // The RFCs are handled in parallel, so CreateCompany and the repository calls can run
            // at the same time on one shared service instance.
            Parallel.ForEach(rfcs, rfcsItem =>
            {
                var existingFiel = DataRepoManager.Instance.GetFiel(rfcsItem);
                if (existingFiel != null) // Si tiene FIEL
                {
                    // Creamos la compañía con FIEL
                    var newCompany = new IxreNex.Schemas.Storage.CompaniesData
                    {
                        RFC = rfcsItem.ToUpper(),
                        Nombre = rfcsItem,
                        Alias = rfcsItem,
                        EsDescargaAutomatica = true
                    };

                    // Llamamos a CreateCompany del servicio de administración
                    companyAdminService.CreateCompany(newCompany, existingFiel);
                }
            });

            // This is set once the loop finishes, whether or not any RFC had a FIEL and became a
            // company.
            blnSucceded = true;

            return blnSucceded;
        }

        private static void NotifyProgress(string message)
        {
            MigrationProgressUpdated?.Invoke(message);
        }


        public static List<IxreNex.Schemas.Storage.CompaniesData> FindBlockedCompanyByDSLID(Guid dslid, string rfc = "")
        {

            List<IxreNex.Schemas.Storage.CompaniesData> company_data_block;

            List<IxreNex.Schemas.Storage.CompaniesData> CompaniesList = SyvaTec.Storage.DataRepoManager.Instance.GetAllCompanies();

            // The blocked (inactive) companies with this DSLID; an empty RFC takes any, else the
            // RFC must match without regard to case.
            company_data_block = CompaniesList.Where(c =>
                      c.DSLID == dslid && !c.EsActiva && (string.IsNullOrEmpty(rfc) || string.Equals(c.RFC, rfc, StringComparison.OrdinalIgnoreCase))
                  ).ToList();

            return company_data_block;

        }


        public static void ConvertFielsToCompanies(List<string> rfcsToConvert)
        {
            var companyAdminService = new CompanyManagementService();

            // Obtenemos en una sola consulta los FIELs para los RFCs indicados (ignorando mayúsculas)
            var fielDict = SyvaTec.Storage.DataRepoManager.Instance.GetAllFiels()
                .Where(f => rfcsToConvert
                            .Contains(f.Id, StringComparer.OrdinalIgnoreCase))
                .GroupBy(f => f.Id, StringComparer.OrdinalIgnoreCase)
                .Select(g => g.OrderByDescending(f => f.VigenteHasta).First())
                  .ToDictionary(f => f.Id, StringComparer.OrdinalIgnoreCase);

            // Each RFC is looked up again with GetFiel inside the loop, so the fielDict built
            // above is not read here.
            Parallel.ForEach(rfcsToConvert, rfc =>
            {
                PerformanceLogger.Measure(() =>
                {
                    var fiel = SyvaTec.Storage.DataRepoManager.Instance.GetFiel(rfc);
                    bool blnProceed = false;

                    if (fiel != null)
                    {
                        ConsoleApp.FetchDataReceptoresJson(fiel.Id, 4, fiel);
                        blnProceed = true;
                    }
                    
                    if (blnProceed )
                    { 
                       companyAdminService.CreateCompanyFromFiel(fiel, fiel.Id);
                    }
                    // The progress message is sent for every RFC, even when no FIEL was found and
                    // no company was created.
                    NotifyProgress($"Empresa {rfc} convertida.");
                }, $"ConvertFIELToCompany para {rfc}");
            });
        }
    }
    
}
