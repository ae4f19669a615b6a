/*
 * Event data that carries the source of an error, its message text and the exception object.
 */
using System;

namespace IxreNex.SATWebServices.Events
{
    public class ManagerErrorEventArgs : EventArgs
    {
        public string Source { get; set; }

        public string Error { get; set; }

        public Exception ExecptionObj { get; set; }
    }
}
