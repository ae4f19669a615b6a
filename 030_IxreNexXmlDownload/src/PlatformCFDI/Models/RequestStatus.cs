/*
 * Wraps a list of request IDs into a single object.
 */
using System;
using System.Collections.Generic;

namespace IxreNex.XmlDownload.PlatformCFDI.Models
{
    public class RequestStatus
    {
        public List<Guid> RequestIds { get; set; }
    }
}
