/*
 * Storage record that wraps a single Guid.
 */
using System;

namespace IxreNex.Schemas.Storage
{
    public class ADDList
    {
        public Guid DSLID { get; set; }
    }
}
