/*
 * Data holder for an add-company reply: an optional Guid identifier, null when unset, and a text
 * message.
 */
using System;

namespace IxreNex.Models.ADD.Client
{
    public class AddCompanyresponse
    {
        private Nullable<Guid> AddCompanyIDf;
        private string messagef;

        public Nullable<Guid> addCompanyID { get { return AddCompanyIDf; } set { AddCompanyIDf = value; } }
        public string message { get { return messagef; } set { messagef = value; } }
    }
}
