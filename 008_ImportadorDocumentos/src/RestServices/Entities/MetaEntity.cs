/*
 * Data contract holding one metadata entry as a Field name and its Value.
 */
using System.Runtime.Serialization;

namespace Importador_Documentos.RestServices.Entities
{
    [DataContract()]
    public class MetaEntity
    {
        [DataMember()]
        public string Field { get; set; }
        [DataMember()]
        public string Value { get; set; }
    }
}
