/*
 * Carries one lookup result: four status texts kept as strings, plus a boolean validity flag.
 */
namespace SyvaTec.Web
{
    public class CfdiConsultaResultado
    {
        public string CodigoEstatus { get; set; }
        public string Estado { get; set; }
        public string EsCancelable { get; set; }
        public string EstatusCancelacion { get; set; }
        public bool EsValido { get; set; }
    }
}
