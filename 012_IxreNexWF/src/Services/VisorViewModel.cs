using Newtonsoft.Json;

namespace IxreNex.WF.Services
{
    /// <summary>
    /// Lo que el visor recibe en su línea de comandos, como un JSON.
    /// </summary>
    public class VisorViewModel
    {
        public string FielSerialNumber { get; set; }
        public string Path { get; set; }
        public string SelTaxCode { get; set; }
        public string UserName { get; set; }
        public string SelGuidCompany { get; set; }
        public string CloudUrl { get; set; }
        public string Endpoint { get; set; }
        public string DocxPath { get; set; }
        public string Fielpronoun { get; set; }
        public string VerifySession { get; set; }

        public string ToJson()
        {
            // Va entre comillas en la línea de comandos: las comillas del JSON se escapan.
            return JsonConvert.SerializeObject(this, Formatting.None).Replace("\"", "\\\"");
        }
    }

    /// <summary>
    /// Claves de la configuración (appSettings) que lee el visor.
    /// </summary>
    public static class VariablesGlobales
    {
        public const string VerificaSession = "VerificaSession";
        public const string CloudUrl = "CloudUrl";
        public const string VisorPath = "VisorPath";
    }
}
