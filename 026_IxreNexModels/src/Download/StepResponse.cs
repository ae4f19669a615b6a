/*
 * Result of one step: a success flag, a Stopper flag, message text defaulting empty, and an
 * optional exception.
 */
using System;

namespace IxreNex.Models.Download
{
    public class StepResponse
    {
        public bool Success { get; set; }
        public bool Stopper { get; set; }
        public string Message { get; set; } = string.Empty;
        public Exception Error { get; set; }
    }
}
