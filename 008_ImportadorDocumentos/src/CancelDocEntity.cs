/*
 * Carries four string properties, guidDocument, uuid, cancelDate and cancelStatus, with no logic.
 */
namespace Importador_Documentos
{
    public class CancelDocEntity
    {
        public string guidDocument { get; set; }
        public string uuid { get; set; }
        public string cancelDate { get; set; }
        public string cancelStatus { get; set; }        
    }
}
