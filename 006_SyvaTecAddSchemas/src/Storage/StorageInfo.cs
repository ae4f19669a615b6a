namespace SyvaTec.Add.Schemas.Storage
{
    /// <summary>
    /// What the ADD storage service tells of the company storage it serves: the version and serial
    /// number of the SACI server.
    /// </summary>
    public class StorageInfo
    {
        public string version { get; set; }
        public string serialnumber { get; set; }
    }
}
