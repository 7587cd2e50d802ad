/*
 * Combines one guest record with that guest's cards, wallets and two category lists into a single
 * message for DataContract and protobuf. Only Guest is marked required; every list may be left
 * null. Selected and available categories share a type but travel under separate tags 4 and 5.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using jalneLio.Service.Contracts.Front.Data;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.Guests
{
	[DataContract]
	[ProtoContract]
	public class GuestDetails
	{
		[DataMember(IsRequired = true, Name = "guest")]
		[ProtoMember(1, IsRequired = true)]
		public DaldeZaPrivateGuestInfo Guest { get; set; }

		[DataMember(IsRequired = false, Name = "cards")]
		[ProtoMember(2, IsRequired = false)]
		public IList<GuestCardInfo> Cards { get; set; }

		[DataMember(IsRequired = false, Name = "userWallets")]
		[ProtoMember(3, IsRequired = false)]
		public IList<UserWallet> UserWallets { get; set; }

		[DataMember(IsRequired = false, Name = "selectedCategories")]
		[ProtoMember(4, IsRequired = false)]
		public IList<GuestCategory> SelectedCategories { get; set; }

		[DataMember(IsRequired = false, Name = "availableCategories")]
		[ProtoMember(5, IsRequired = false)]
		public IList<GuestCategory> AvailableCategories { get; set; }
	}
}
