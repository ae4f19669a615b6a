/*
 * Message wrapper pairing a type string with a JSON object payload.
 */
using Newtonsoft.Json.Linq;
using System;

namespace IxreNex.Models.Cliente
{
    public class WebViewMessageEnvelope
    {
        public string Type { get; set; }
        public JObject Payload { get; set; }
    }
}
