/*
 * Finds stored FIELs that no company uses yet and turns chosen ones into companies.
 * CheckFIELWithoutADD matches FIEL Ids against company RFCs ignoring case, skips FIELs already
 * asked about, and marks the rest asked before returning their Ids, so each is offered once;
 * ImportSelectedRFC hands the selected RFCs to CompanyAdminService. OnMigrationProgress is a
 * static event raised through ReportProgress.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SyvaTec.Storage;
using IxreNex.ADD;
using IxreNex.ADD.Entities;
using IxreNex.Schemas.Storage;
using IxreNex.ADD;
using IxreNex.Schemas.Storage;
using IxreNex.WF.ExecuteProcess.CompaniesServices;
using SyvaTec.Utils.Utils;

namespace IxreNex.WF.ExecuteProcess.CompaniesServices
{
public static class MigrationService
{
    public static event Action<string> OnMigrationProgress;

    private static void ReportProgress(string message)
    {
        OnMigrationProgress?.Invoke(message);
    }

    public static List<string> CheckFIELWithoutADD()
    {
        var fielDB = DataRepoManager.Instance.GetAllFiels();
        var companyRFCs = new HashSet<string>(
            DataRepoManager.Instance.GetAllCompanies().Select(c => c.RFC),
            StringComparer.OrdinalIgnoreCase
        );

        var foundedFIELs = fielDB
            .Where(f => !companyRFCs.Contains(f.Id) && f.AskedToConvert == 0)
            .ToList();

        if (foundedFIELs.Any())
        {
            UpdateFIELAsked(foundedFIELs);
            return foundedFIELs.Select(f => f.Id).ToList();
        }

        // Null, not an empty list, means nothing to offer.
        return null;
    }

    public static void UpdateFIELAsked(IEnumerable<FielRow> fielList)
    {
        foreach (var fiel in fielList)
        {
            fiel.AskedToConvert = 1;
            DataRepoManager.Instance.UpdateFiel(fiel);
        }
    }

    public static bool ImportSelectedRFC(List<string> rfcs)
    {
        bool allImported = true;
        CompanyAdminService companyAdminService = new CompanyAdminService();

        // RFCs run concurrently on one shared CompanyAdminService, and an RFC with no stored FIEL
        // is skipped. The RFC is upper-cased while Nombre and Alias keep the input as given.
        Parallel.ForEach(rfcs, rfcsItem =>
        {
            FielRow Fiel = DataRepoManager.Instance.GetFiel(rfcsItem);
            if (Fiel != null)
            {
                CompaniesData companyFiel = new CompaniesData
                {
                    RFC = rfcsItem.ToUpper(),
                    Nombre = rfcsItem,
                    Alias = rfcsItem,
                    EsDescargaAutomatica = false
                };

                companyAdminService.AddNewCompany(companyFiel, Fiel);
            }
        });

        return allImported;
    }
}
}
