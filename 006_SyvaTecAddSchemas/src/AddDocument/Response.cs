namespace SyvaTec.Add.Schemas.AddDocument
{
	/// <summary>
	/// Answer of the ADD storage service to a document upload: the guid the document is kept under
	/// and the UUID read from it; lowercase names as the service sends them.
	/// </summary>
	public class Response
	{
		public string guiddocument { get; set; }
		public string uuid { get; set; }
	}
}
