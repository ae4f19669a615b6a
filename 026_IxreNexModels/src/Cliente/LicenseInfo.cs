/*
 * License details mapped to JSON under snake_case keys such as days_remaining; Error is never read
 * from or written to JSON.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace IxreNex.Models.Cliente
{
    public class LicenseInfo
    {
        [JsonProperty("serial")]
        public string Serial { get; set; }

        [JsonProperty("token")]
        public string Token { get; set; }

        [JsonProperty("days_remaining")]
        public int DaysRemaining { get; set; }

        [JsonProperty("last_update")]
        public string LastUpdate { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }

        [JsonProperty("version")]
        public string Version { get; set; }

        [JsonIgnore]
        public string Error { get; set; }

        /// <summary>
        /// Version and Error stay null after construction, unlike the other string fields, and
        /// DaysRemaining starts at 0.
        /// </summary>
        public LicenseInfo()
        {
            Serial = string.Empty;
            Token = string.Empty;
            LastUpdate = string.Empty;
            Status = string.Empty;
        }
    }
}
