/*
 * Plain data holders with only auto-properties and no logic, carrying a validity flag, process
 * identifiers, action strings and file-count progress values between callers.
 */
namespace SyvaTec.Add.Schemas.Storage
{
    public class ValidaesquemaAction
    {
        public bool isvalid { get; set; }
        public string action { get; set; }
    }

    public class ActualizaresquemaAction
    {
        #region
        public string GuidProcess { get; set; }
        public string Action { get; set; }
        #endregion
    }

    public class VerificaresquemaAction
    {
        #region
        public string GuidProcess{ get; set; }
        public string ProcessId { get; set; }
        public string Process { get; set; }
        public string Description { get; set; }
        #endregion
    }

    public class Verificarproceso
    {
        #region
        /// <summary>
        /// Nothing here computes this value or checks it against Processed and TotalFiles, so
        /// callers must keep the three consistent.
        /// </summary>
        public int Progreso{ get; set; }
        public int Processed { get; set; }
        public int TotalFiles { get; set; }
        public string Action { get; set; }

        #endregion
    }
}
