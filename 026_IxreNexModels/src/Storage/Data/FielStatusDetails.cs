/*
 * Carries a FielStatus, an error-list flag and two text fields. Both text fields default to empty
 * strings rather than null.
 */
namespace IxreNex.Models.Storage.Data
{
    public class FielStatusDetails
    {
        public FielStatus status { get; set; }
        public bool isFielStatusInErrorList { get; set; }
        public string additionalInformation { get; set; } = string.Empty;
        public string spanHtml { get; set; } = string.Empty;

        public FielStatusDetails() { }
    }
}
