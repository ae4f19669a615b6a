/*
 * Holds the SACI installed flag, the active flag and an endpoint. The constructor starts both
 * flags false and Endpoint as an empty string, never null.
 */
namespace IxreNex.Models.SACI
{
    public class SaciAvailabilityResult
    {
        public bool IsSaciInstalled { get; set; }
        public bool IsActive { get; set; }
        public string Endpoint { get; set; }

        public SaciAvailabilityResult()
        {
            IsSaciInstalled = false;
            IsActive = false;
            Endpoint = string.Empty;
        }
    }
}
