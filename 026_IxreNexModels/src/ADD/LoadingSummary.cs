/*
 * Mutable progress state for a load: finish flags, step text, a counter toward TotalDocs, and
 * response or error text.
 */
namespace IxreNex.Models.ADD
{
    public class LoadingSummary
    {
        public bool IsFinished { get; set; }
        public bool IsFinishedSATReceipt { get; set; }
        public string StepMessage { get; set; }
        public int Counter { get; set; }
        public string Response { get; set; }
        public string Error { get; set; }

        public int TotalDocs { get; set; }
    }
}
