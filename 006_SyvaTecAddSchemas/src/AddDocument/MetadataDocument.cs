namespace SyvaTec.Add.Schemas.AddDocument
{
	/// <summary>
	/// A document as the ADD storage service describes it; lowercase names as the service sends them.
	/// </summary>
	public class MetadataDocument
	{
		public string guiddocument { get; set; }
		public string uuid { get; set; }
		public string referenceapp { get; set; }
		public string notesapp { get; set; }
		public string processapp { get; set; }
		public string userresponsibleapp { get; set; }
	}
}
