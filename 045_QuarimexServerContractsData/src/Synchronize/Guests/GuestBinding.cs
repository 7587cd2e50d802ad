/*
 * Pairs a guest's main-server id with the same guest's POS id. Both members are required in the
 * data contract, and the empty constructor serves serializers.
 */
using MessagePack;
using System;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data.Synchronize.Guests
{
	[DataContract]
	[MessagePackObject()]
	public class GuestBinding
	{
		[DataMember(Name = "mainServerId", IsRequired = true)]
		[Key(0)]
		public Guid MainServerId { get; set; }

		[DataMember(Name = "posId", IsRequired = true)]
		[Key(1)]
		public Guid PosId { get; set; }

		public GuestBinding(Guid mainServerId, Guid posId)
		{
			MainServerId = mainServerId;
			PosId = posId;
		}
		public GuestBinding() { }
	}
}
