/*
 * Holds one sort instruction: a property name and its sort direction.
 */
namespace IxreNex.SATWebServices.Entities.CFDIDownload
{
    public class CFDIOrderParams
    {
        public bool Ascending { get; set; }
        public string Property { get; set; }
    }
}
