/*
 * Data contract wrapping a list of document metadata entries under a single data member.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Importador_Documentos.RestServices.Entities
{
    [DataContract()]
    public class ListDocMetaEntity
    {
        [DataMember()]
        public List<DocumentMetaEntity> data { get; set; }
    }
}
