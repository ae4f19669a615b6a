namespace SyvaTec.Add.Schemas.AddDocument
{
	/// <summary>
	/// Answer of the ADD storage service to a document upload.
	/// </summary>
	public class Response
	{
	}
}
