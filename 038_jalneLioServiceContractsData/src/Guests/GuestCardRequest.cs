/*
 * Immutable request that pairs one GuestCardInfo with a login entry id and the acting user name,
 * for both serializers.
 */
using System;
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.Guests
{
	[DataContract]
	[ProtoContract]
	public sealed class GuestCardRequest
	{
		private GuestCardRequest()
		{
		}

		/// <summary>
		/// The card is kept by reference as passed in; the constructor neither copies it nor checks
		/// it for null.
		/// </summary>
		public GuestCardRequest(Guid loginEntryId, GuestCardInfo cardInfo, string userName)
		{
			LoginEntryId = loginEntryId;
			CardInfo = cardInfo;
			UserName = userName;
		}

		[DataMember(IsRequired = true)]
		[ProtoMember(1, IsRequired = true)]
		public Guid LoginEntryId { get; private set; }

		[DataMember(IsRequired = true)]
		[ProtoMember(2, IsRequired = true)]
		public GuestCardInfo CardInfo { get; private set; }

		[DataMember(IsRequired = true)]
		[ProtoMember(99, IsRequired = true)]
		public string UserName { get; private set; }
	}
}
