/*
 * Plain data holder whose flags and process id describe how an executed process finished.
 */
namespace IxreNex.WF.Model
{
    public class ExecuteProcessResult
    {
        public bool reloadPage { get; set; }
        public int typeDocuments { get; set; }
        public bool RefreshRequestPanel { get; set; }
        public bool ForceDisplayRequestPanel { get; set; } = false;
        public bool subscribeRequestObserver { get; set; } = false;
        public bool subscribeCompanyObserver { get; set; } = false;
        /// <summary>
        /// Stays null unless a caller assigns it.
        /// </summary>
        public string processId { get; set; }
    }
}
