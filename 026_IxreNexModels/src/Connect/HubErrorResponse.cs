/*
 * Plain error payload made of a code, a message text and the time the error was stamped.
 */
using System;

namespace IxreNex.Models.Connect
{
    /// <summary>
    /// Response for errors.
    /// </summary>
    public class HubErrorResponse
    {
        public string ErrorCode { get; set; }
        public string Message { get; set; }
        public DateTime Timestamp { get; set; }
    }
}
