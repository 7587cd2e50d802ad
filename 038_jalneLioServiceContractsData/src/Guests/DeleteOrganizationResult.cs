/*
 * Holds one Exception string, which stays null when the parameterless constructor is used. The
 * class is serialized only by DataContract; it has no protobuf tags.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.Guests
{
	[DataContract]
	public class DeleteOrganizationResult
	{
		public DeleteOrganizationResult() { }

		public DeleteOrganizationResult(string exception)
		{
			Exception = exception;
		}

		[DataMember]
		public string Exception { get; private set; }
	}
}
