/*
 * Asks for the progress of a task, identified by an external id string, and records the requesting
 * user.
 */
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.ScheduledTask.Requests
{
	[DataContract]
	[ProtoContract]
	public sealed class GetTaskProgressRequest
	{
		GetTaskProgressRequest() { }

		public GetTaskProgressRequest(string externalId, string userName)
		{ 
			ExternalId = externalId;
			UserName   = userName;
		}

		/// <summary>
		/// The numeric id is turned into its decimal string, so 12345 becomes "12345" and both
		/// constructors lead to the same ExternalId.
		/// </summary>
		public GetTaskProgressRequest(long externalId, string userName) : this(externalId.ToString(), userName) { }

		[DataMember(IsRequired = true)]
		[ProtoMember(1, IsRequired = true)]
		public string ExternalId { get; private set; }

		[DataMember(IsRequired = true)]
		[ProtoMember(99, IsRequired = true)]
		public string UserName { get; private set; }
	}
}
