/*
 * Wraps a list of Operation entries; PollingResponse adds nothing to RequestResponse beyond a
 * public parameterless constructor.
 */
using System.Collections.Generic;

namespace IxreNex.SATWebServices.Entities.Request
{
    public class RequestResponse
    {
        private List<Operation> _operations;
        /// <summary>
        /// The list is not created here, so it stays null until assigned.
        /// </summary>
        public List<Operation> Operations { get => _operations; set => _operations = value; }
    }
    public class PollingResponse: RequestResponse
    {
        public PollingResponse()
        {
            
        }
    }
}
