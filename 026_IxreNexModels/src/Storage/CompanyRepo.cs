/*
 * Marked obsolete with the error flag set, so any reference to CompanyRepo fails compilation.
 */
using System;

namespace IxreNex.Models.Storage
{
    [Obsolete("2025/09/14 No tiene referencias ",true)]
    public class CompanyRepo
    {
        public int Id { get; set; }
        public Guid CompanyGuid { get; set; }
    }
}
