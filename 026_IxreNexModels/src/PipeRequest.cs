/*
 * Names an action with its parameters; CorrelationId pairs it with PipeResponse.
 */
using System;

namespace IxreNex.Models
{
    public class PipeRequest
    {
        public Guid CorrelationId { get; set; }
        public string Action { get; set; }
        public object Params { get; set; }
    }
}
