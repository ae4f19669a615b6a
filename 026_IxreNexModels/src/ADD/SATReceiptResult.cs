/*
 * Like SATReceiptResponse, pairs a SATReceipt list with a message, but keeps the message in a
 * StringBuilder that holders can keep appending to. It also carries an integer count,
 * ExistsDocuments. All three members are data-contract members.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;

namespace IxreNex.Models.ADD
{
    [DataContract, Serializable]
    public class SATReceiptResult
    {
        private List<SATReceipt> satReceipts;
        /// <summary>
        /// Starts out null, so code that appends to it must first assign a StringBuilder.
        /// </summary>
        private StringBuilder message;
        private int existsDocuments;

        [DataMember]
        public List<SATReceipt> SATReceipts { get { return satReceipts; } set { satReceipts = value; } }
        [DataMember]
        public StringBuilder Message { get { return message; } set { message = value; } }
        [DataMember]
        public int ExistsDocuments { get { return existsDocuments; } set { existsDocuments = value; } }
    }
}
