/*
 * Declares a private list of StatusResponseItem entries and an empty constructor.
 */
using System.Collections.Generic;

namespace IxreNex.SATWebServices.Entities.Status
{
    public class StatusResponse
    {
        private List<StatusResponseItem> Responsedata;

        public StatusResponse()
        {
            
        }
    }
}
