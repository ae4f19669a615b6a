namespace SyvaTec.Add.Schemas.Storage
{
    /// <summary>
    /// What the ADD storage service tells of the company storage it serves.
    /// </summary>
    public class StorageInfo
    {
    }
}
