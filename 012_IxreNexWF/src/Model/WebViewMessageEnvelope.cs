/*
 * Holds a message as a string type plus a JSON object payload, in a plain mutable object whose
 * properties only store and return their backing fields.
 */
namespace IxreNex.WF.Model
{
    using Newtonsoft.Json.Linq;
    using System;

    public class WebViewMessageEnvelope
    {
        private string _type;
        private JObject _payload;

        public string Type
        {
            get
            {
                return _type;
            }
            set
            {
                _type = value;
            }
        }

        /// <summary>
        /// The setter accepts any value, null included, without checking it.
        /// </summary>
        public JObject Payload
        {
            get
            {
                return _payload;
            }
            set
            {
                _payload = value;
            }
        }
    }
}
