/*
 * Puts PollingJob on Quartz's default scheduler at an interval in minutes read from a JSON string,
 * and answers requests with a new empty RequestResponse. The constructor fixes both the scheduler
 * and the start time, so every call to Polling uses the moment of construction as the first firing
 * time.
 */
using System;
using IxreNex.SATWebServices.Entities.Request;
using IxreNex.SATWebServices.Interfaces;
using Quartz;
using Quartz.Impl;
using IxreNex.SATWebServices.PoolingManager;
using Newtonsoft.Json;

namespace IxreNex.SATWebServices.QueryProvider
{
    public class WSSATCFDI : IQueryServices
    {
        private IScheduler _scheduler;
        /// <summary>
        /// Taken at construction, not inside Polling, so a later call still starts its trigger at
        /// this earlier instant.
        /// </summary>
        private DateTimeOffset _startDateTime;

        public WSSATCFDI()
        {
            _scheduler = StdSchedulerFactory.GetDefaultScheduler();
            _startDateTime = new DateTimeOffset(DateTime.Now);
        }

        public void Polling(string parameters)
        {
            var anonymousObj = new
            {
                minutes = 2
            };

            // The anonymous object serves only as a type template; the values come from the JSON,
            // so {"minutes":5} gives a five-minute interval.
            var dataParams = JsonConvert.DeserializeAnonymousType(parameters, anonymousObj);

            _scheduler.Start();

            IJobDetail job = JobBuilder.Create<PollingJob>()
                                      .Build();

            ITrigger trigger = TriggerBuilder.Create()
                .StartAt(_startDateTime)
                .WithSimpleSchedule(t =>
                    t.WithIntervalInMinutes(dataParams.minutes)
                    .RepeatForever())
                .Build();

            // Each call builds a new job and trigger without explicit identities, so repeated
            // calls add more schedules instead of replacing the existing one.
            _scheduler.ScheduleJob(job, trigger);
        }

        public RequestResponse Request(string parameters)
        {
            var response = new RequestResponse();

            return response;
        }
    }
}
