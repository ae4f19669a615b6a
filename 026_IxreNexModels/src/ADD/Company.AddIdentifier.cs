using System.Runtime.Serialization;

namespace IxreNex.Models.ADD
{
    public partial class Company
    {
        /// <summary>
        /// Identificador de la empresa en el ADD.
        /// </summary>
        [DataMember]
        public string IdAdd { get; set; }
    }
}
