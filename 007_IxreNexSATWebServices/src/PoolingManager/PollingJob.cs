/*
 * WSSATCFDI.Polling builds a Quartz job detail from this class. The scheduler creates an instance
 * and calls Execute each time the repeating trigger fires.
 */
using Quartz;
using IxreNex.SATWebServices.Config;
using IxreNex.SATWebServices.Mails;
using IxreNex.SATWebServices.QueryProvider;
using IxreNex.SATWebServices.Entities.Request;
using IxreNex.SATWebServices.Providers;
using IxreNex.SATWebServices.Entities.Status;
using IxreNex.SATWebServices.Providers.Impl;
using IxreNex.SATWebServices.Provides;
using IxreNex.SATWebServices.Entities.Mails;
using IxreNex.SATWebServices.Factories;
using IxreNex.SATWebServices.Parsers;
using IxreNex.SATWebServices.Entities;
using IxreNex.SATWebServices.Interfaces;
using IxreNex.SATWebServices.Services;

namespace IxreNex.SATWebServices.PoolingManager
{
    public class PollingJob : IJob
    {
        /// <summary>
        /// Quartz calls this on each firing and passes the firing context, which holds the job
        /// detail and the trigger.
        /// </summary>
        public void Execute(IJobExecutionContext context)
        {
            
        }
    }
}
