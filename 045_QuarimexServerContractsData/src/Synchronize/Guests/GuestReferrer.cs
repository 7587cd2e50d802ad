/*
 * Links a guest to the guest who referred them. ReferrerId is nullable, so the link can carry no
 * referrer.
 */
using MessagePack;
using System;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data.Synchronize.Guests
{
	[DataContract]
	[MessagePackObject()]
	public class GuestReferrer
	{
		public GuestReferrer() { }

		public GuestReferrer(Guid guestId, Guid referrerId)
		{
			GuestId = guestId;
			ReferrerId = referrerId;
		}

		/// <summary>
		/// The wire name here is all lower case, and payloads must match it exactly.
		/// </summary>
		[DataMember(Name = "guestid")]
		[Key(0)]
		public Guid GuestId { get; set; }

		[DataMember(Name = "referrerId")]
		[Key(1)]
		public Guid? ReferrerId { get; set; }
	}
}
