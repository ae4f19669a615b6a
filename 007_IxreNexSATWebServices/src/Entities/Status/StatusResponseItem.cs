namespace IxreNex.SATWebServices.Entities.Status
{
    /// <summary>
    /// One query's status; AutoMapper maps it both to and from GetStatusResultDto.
    /// </summary>
    public class StatusResponseItem
    {
        /// <summary>
        /// Identificador de la consulta realizada.
        /// </summary>
        public string RequestID { get; set; }

        public int StatusID { get; set; }

        public string Status { get; set; }

        public string ErrorMessage { get; set; }
    }
}
