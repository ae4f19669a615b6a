using IxreNex.Models.Storage;

namespace IxreNex.Models.Storage.Data
{
    /// <summary>
    /// Lo que la ventana de escritorio lee de la empresa seleccionada: el acceso, la lista de
    /// empresas (JSON) y la empresa seleccionada.
    /// </summary>
    public partial class SelectCompanyAndValidate
    {
        public eAcceso eAcceso { get; set; }

        public object data { get; set; }

        public SelectedCompany currentCompany
        {
            get => selectedCompany;
            set => selectedCompany = value;
        }
    }
}
