/*
 * Data contract pairing a document GUID with its list of field and value metadata entries for
 * serialization.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Importador_Documentos.RestServices.Entities
{
    [DataContract()]
    public class DocumentMetaEntity
    {
        [DataMember()]
        public string guiddocument { get; set; }
        [DataMember()]
        public List<MetaEntity> metadata { get; set; }
    }
}
