/*
 * Pairs a document identifier with an EstadoDocumento value; it holds data only and has no
 * behaviour.
 */
namespace IxreNex.Models.ProcessManager
{
    public class DocumentUpdate
    {
        public int DocumentId { get; set; }
        public EstadoDocumento NuevoEstado { get; set; }
    }
}
