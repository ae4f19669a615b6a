/*
 * StringEnumConverter writes members as their names, such as "Progress", not as numbers, so
 * renaming a member changes the messages.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace IxreNex.Models
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum PipeMessageType
    {
        Progress = 1,
        Event = 2,
        Result = 3,
        Error = 4
    }
}
