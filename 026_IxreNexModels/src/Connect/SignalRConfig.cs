using Newtonsoft.Json;

namespace IxreNex.Models.Connect
{

    /// <summary>
    /// Field names are pinned with JsonProperty, so renaming a property does not change the JSON
    /// keys it reads.
    /// </summary>
    public class SignalRConfig
    {
        /// <summary>
        /// This property will map to the "Port" key in the JSON file.
        /// </summary>
        [JsonProperty("Port")]
        public int Port { get; set; }

        /// <summary>
        /// This property will map to the "BaseAddress" key in the JSON file.
        /// </summary>
        [JsonProperty("BaseAddress")]
        public string BaseAddress { get; set; }


        /// <summary>
        /// This property will map to the "LastUpdated" key in the JSON file.
        /// </summary>
        [JsonProperty("LastUpdated")]
        public string LastUpdated { get; set; }
    }
}
