/*
 * Holds success and disable flags plus data and error text. The constructor sets both flags false
 * and both strings empty, so neither string starts as null.
 */
namespace IxreNex.Models.Storage.Data
{
    public class ToggleCompanyDelete
    {
        public bool isOK { get; set; }
        public bool disableControl { get; set; }
        public string data { get; set; }
        public string error { get; set; }

        public ToggleCompanyDelete()
        {
            disableControl = false;
            isOK = false;
            data = string.Empty;
            error = string.Empty;
        }
    }
}
