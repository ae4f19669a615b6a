/*
 * Pairs UUID strings with paging and sort settings for one CFDI query.
 */
using System.Collections.Generic;

namespace IxreNex.SATWebServices.Entities.CFDIDownload
{
    public class CFDIRequest
    {

        public List<string> Uuids { get; set; }
        public CFDIPagingParams PagingParams { get; set; }
    }
}
