/*
 * Turns calls pushed by the company service into local .NET events. Each Task-returning method
 * raises its matching event with the arguments it received, then returns an already completed
 * task. When nothing has subscribed, the call does nothing.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using IxreNex.Abstractions.Connect;
using IxreNex.Models;
using IxreNex.Models.Storage.Descargas;

namespace IxreNex.WF.Communication
{
    public class CompanyServiceClientPush : ICompanyServicePush
    {
        public event Action<IEnumerable<DownloadRequest>, List<DownloadReqPackage>> OnReceiveCompanyRequests;
        public event Action<SchemaUpdateProgressEventArgs> OnCompanySchemaProgress;
        public Task CompanySchemaProgress(SchemaUpdateProgressEventArgs item)
        {
            // Subscribers run on the caller's thread before the task is returned. An exception
            // thrown by a handler therefore escapes this method directly and is not captured in
            // the returned task.
            OnCompanySchemaProgress?.Invoke(item);
            return Task.CompletedTask;
        }
        public Task ReceiveCompanyRequests(IEnumerable<DownloadRequest> requests, List<DownloadReqPackage> packages)
        {
            OnReceiveCompanyRequests?.Invoke(requests, packages);
            return Task.CompletedTask;
        }
        public event Action<IxreNex.ADD.Client.storageRestServices.ErrorResponse> OnSchemaValidateProgress;
        public event Action<IxreNex.ADD.Client.storageRestServices.ErrorResponse> OnSchemaUpdateProgress;
        /// <summary>
        /// Validation and update results share the ErrorResponse type, so which event fires depends
        /// only on which of these two methods is called.
        /// </summary>
        public Task SchemaValidateProgress(IxreNex.ADD.Client.storageRestServices.ErrorResponse result)
        {
            OnSchemaValidateProgress?.Invoke(result);
            return Task.CompletedTask;
        }
        public Task SchemaUpdateProgress(IxreNex.ADD.Client.storageRestServices.ErrorResponse result)
        {
            OnSchemaUpdateProgress?.Invoke(result);
            return Task.CompletedTask;
        }
    }
}
