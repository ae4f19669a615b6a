namespace SyvaTec.Add.Schemas.Reference
{
	/// <summary>
	/// The references between documents that the ADD storage service is asked to record.
	/// </summary>
	public class InputArrayReference
	{
	}
}
