using System.Collections.Generic;
using System.Linq;
using IxreNex.Models.Storage.Data;

namespace IxreNex.XmlDownload.Domain.Services
{
    /// <summary>
    /// Empresas en las que se buscan documentos huérfanos en "ENVIANDO ADD": las activas que
    /// tienen almacén de ADD (DSLID).
    /// </summary>
    public static class OrphanRecoveryEvaluator
    {
        public static IEnumerable<CompaniesData> FiltrarEmpresasParaRecovery(IEnumerable<CompaniesData> empresas)
        {
            return (empresas ?? Enumerable.Empty<CompaniesData>())
                .Where(e => e != null && e.DSLID.HasValue && e.DSLID.Value != System.Guid.Empty)
                .ToList();
        }
    }
}
