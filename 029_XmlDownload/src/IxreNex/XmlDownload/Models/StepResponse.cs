/*
 * Result of one step; by default it reports failure, no stop signal, an empty message and no
 * error.
 */
using System;

namespace IxreNex.XmlDownload.Models
{
	public class StepResponse
	{
		public bool Success { get; set; }

		public bool Stopper { get; set; }

		public string Message { get; set; }

		public Exception Error { get; set; }

		public StepResponse()
		{
			Success = false;
			Stopper = false;
			Message = string.Empty;
		}
	}
}
