/*
 * Serializable data-contract record for a company with an id, a name and an RFC; Name and RFC
 * start empty, Id starts null.
 */
using System;
using System.Runtime.Serialization;

namespace IxreNex.Models.ADD
{
    [Serializable]
    [DataContract]
    public partial class Company
    {
        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string RFC { get; set; }

        public Company()
        {
            Name = string.Empty;
            RFC = string.Empty;
        }
    }
}
