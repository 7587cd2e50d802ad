/*
 * Base for command responses carrying an error flag and text. IsError starts false when built by a
 * constructor, and deserialization takes it from the payload.
 */
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data.Synchronize.PosToMain
{
	[DataContract]
	public abstract class BaseCommandsResponse
	{
		protected BaseCommandsResponse()
		{
			IsError = false;
		}

		[DataMember(Name = "isError")]
		public bool IsError { get; set; }

		[DataMember(Name = "errorText")]
		public string ErrorText { get; set; }
	}
}
