/*
 * Pairs a DSLID Guid with an RFC string, with no behavior.
 */
using System;
using IxreNex.Common;
using IxreNex.ModelsM;

namespace IxreNex.Models.Storage.Datam
{
    public class ADDList
    {
        public Guid DSLID { get; set; }
        public string RFC { get; set; }
    }

}
