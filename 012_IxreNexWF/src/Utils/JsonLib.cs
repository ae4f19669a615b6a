using Newtonsoft.Json;

namespace IxreNex.Utils
{
    /// <summary>
    /// Serialización JSON de los datos que se envían al servicio.
    /// </summary>
    public static class JsonLib
    {
        public static string SerializeObject(object value)
        {
            return JsonConvert.SerializeObject(value);
        }
    }
}
