using System.Collections.Generic;
using System.Xml.Serialization;
using SyvaTec.Add.Schemas.AddDocument;


namespace SyvaTec.Add.Schemas.AddDocument
{
	public class ResponseDocs
	{
		/// <summary>
		/// Property bool
		/// True if we have docs to send, false if not
		/// </summary>
		public bool IsOk { get; set; }
		/// <summary>
		/// Property documents
		/// </summary>
		public List<MetadataDocument> Docs { get; set; }
		/// <summary>
		/// Message Error
		/// </summary>
		public string MessageError { get; set; }

		/// <summary>
		/// Starts with nothing to send, an empty list and an empty message, so a caller can read
		/// Docs and MessageError without null checks.
		/// </summary>
		public ResponseDocs()
		{
			// False is the default, so only an explicit set marks documents as ready to send.
			IsOk = false;
			Docs = new List<MetadataDocument>();
			MessageError = string.Empty;

		}
	}
}
