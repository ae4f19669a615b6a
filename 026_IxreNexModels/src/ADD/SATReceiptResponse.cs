/*
 * Carries a list of SATReceipt records and a text message together as one data-contract reply.
 * Both members are serialized, and either may be null.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace IxreNex.Models.ADD
{
    [DataContract, Serializable]
    public class SATReceiptResponse
    {
        private List<SATReceipt> satReceipts;
        private string message;

        [DataMember]
        public List<SATReceipt> SATReceipts { get { return satReceipts; } set { satReceipts = value; } }
        [DataMember]
        public string Message { get { return message; } set { message = value; } }
    }
}
