namespace IxreNex.Abstractions.Orchestrator
{
    /// <summary>
    /// Result of creating a company: whether it was created and the message for the client.
    /// </summary>
    public class CompanyOperationResult
    {
        public bool IsSuccess { get; set; }
        public string Message { get; set; }
    }
}
