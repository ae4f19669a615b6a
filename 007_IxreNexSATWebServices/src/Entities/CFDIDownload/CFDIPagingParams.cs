/*
 * Carries page size, page number and a list of sort instructions for paged CFDI queries.
 */
using System.Collections.Generic;

namespace IxreNex.SATWebServices.Entities.CFDIDownload
{
    public class CFDIPagingParams
    {
        public int PageSize { get; set; }
        public int PageNumber { get; set; }
        public List<CFDIOrderParams> OrderParams { get; set; }
    }
}
