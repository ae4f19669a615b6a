/*
 * Defines the JSON layout of a stored cookie file: a metadata block holding the RFC and creation
 * time, followed by the list of cookies. Newtonsoft maps each property to the key named in its
 * attribute.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace IxreNex.Models.Cookies;

public class CookieFileData
{
    [JsonProperty("metadata")]
    public CookieMetadata Metadata { get; set; }

    [JsonProperty("cookies")]
    public List<SatCookieData> Cookies { get; set; }

    /// <summary>
    /// Both members start non-null, so a new instance serializes as an empty metadata object and an
    /// empty array rather than nulls.
    /// </summary>
    public CookieFileData()
    {
        Metadata = new CookieMetadata();
        Cookies = new List<SatCookieData>();
    }
}

public class CookieMetadata
{

    [JsonProperty("rfc")]
    public string Rfc { get; set; }

    /// <summary>
    /// Kept as a string, so callers must parse it themselves.
    /// </summary>
    [JsonProperty("createdAtUtc")]
    public string CreatedAtUtc { get; set; }   // ISO 8601
}

public class SatCookieData
{
    /// <summary>
    /// These keys are written in PascalCase, unlike the camelCase metadata keys.
    /// </summary>
    [JsonProperty("Name")]
    public string Name { get; set; }

    [JsonProperty("Value")]
    public string Value { get; set; }

    [JsonProperty("Domain")]
    public string Domain { get; set; }

    [JsonProperty("Path")]
    public string Path { get; set; }

    [JsonProperty("Expires")]
    public double Expires { get; set; }

    [JsonProperty("HttpOnly")]
    public bool HttpOnly { get; set; }

    [JsonProperty("Secure")]
    public bool Secure { get; set; }

    [JsonProperty("SameSite")]
    public string SameSite { get; set; }
}
