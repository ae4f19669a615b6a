using Newtonsoft.Json.Linq;
using System;

namespace IxreNex.Models
{
    public class PipeResponse
    {
        /// <summary>
        /// Lets the client match each progress, event, result or error to its request.
        /// </summary>
        public Guid CorrelationId { get; set; }       // ID del request
        public PipeMessageType Type { get; set; }     // Progress | Event | Result | Error
        public string Message { get; set; }           // Texto amigable
        /// <summary>
        /// Filled only for Result messages sent through PipeNotifier.
        /// </summary>
        public JToken Data { get; set; }              // Payload con información
    }
}
