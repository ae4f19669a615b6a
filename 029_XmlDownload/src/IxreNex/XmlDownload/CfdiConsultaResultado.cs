using System;
namespace IxreNex.XmlDownload
{
    //
    // Resumen:
    //     Contiene los valores devueltos por el servicio webservice de consulta de estatus
    //     del SAT para un CFDI.
    public class CfdiConsultaResultado
    {
        //
        // Resumen:
        //     Obtiene o establece el código de estatus de la respuesta del webservice de consulta
        //     de estatus del SAT, el código de está almacenado en el tag Codigo.
        public String CodigoEstatus { get; set; }
        //
        // Resumen:
        //     Obtiene o establece el estado del CFDI consultado en el SAT, este valor se encuentra
        //     almacenado en el tag Estado.
        public String Estado { get; set; }
        //
        // Resumen:
        //     Obtiene o establece si el CFDI buscado se puede cancelar, este valor se encuentra
        //     almacenado en el tag EsCancelable.
        public String EsCancelable { get; set; }
        //
        // Resumen:
        //     Obtiene o establece el estatus de la cancelación del CFDI, este valor se encuentra
        //     almacenado en el tag EstatusCancelación.
        public String EstatusCancelacion { get; set; }
        //
        // Resumen:
        //     Obtiene o establece si el CFDI es válido o no, ya que algunos CFDI no son validados
        //     por el SAT directamente.
        public bool EsValido { get; set; } = false;
    }
}
