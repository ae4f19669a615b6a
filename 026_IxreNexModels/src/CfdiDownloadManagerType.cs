namespace IxreNex.Models
{
    public enum CfdiDownloadManagerType
    {
        /// <summary>
        /// Numbering starts at 1, so default(CfdiDownloadManagerType) is 0 and matches no named
        /// member.
        /// </summary>
        TODOS = 1,
        CANCELADO,
        VIGENTES,
    }
}
