/*
 * Immutable request to add Sum to one wallet, together with organization, login entry, comment and
 * acting user. All six are required in both formats.
 */
using System;
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.Guests
{
	[DataContract]
	[ProtoContract]
	public class RefillWalletRequest
	{
		private RefillWalletRequest()
		{
		}

		/// <summary>
		/// Parameter order differs from tag order, and three Guid parameters sit side by side, so
		/// swapping organizationId, loginEntryId or walletId at a call site still compiles.
		/// </summary>
		public RefillWalletRequest(Guid organizationId, Guid loginEntryId, Guid walletId, decimal sum, string comment, string userName)
		{
			Sum = sum;
			OrganizationId = organizationId;
			LoginEntryId = loginEntryId;
			WalletId = walletId;
			Comment = comment;
			UserName = userName;
		}

		/// <summary>
		/// Sum is stored as given; the constructor checks neither its sign nor zero.
		/// </summary>
		[DataMember(IsRequired = true)]
		[ProtoMember(1, IsRequired = true)]
		public decimal Sum { get; private set; }

		[DataMember(IsRequired = true)]
		[ProtoMember(2, IsRequired = true)]
		public Guid OrganizationId { get; private set; }

		[DataMember(IsRequired = true)]
		[ProtoMember(3, IsRequired = true)]
		public Guid LoginEntryId { get; private set; }

		[DataMember(IsRequired = true)]
		[ProtoMember(4, IsRequired = true)]
		public Guid WalletId { get; private set; }

		[DataMember(IsRequired = true)]
		[ProtoMember(5, IsRequired = true)]
		public string Comment { get; private set; }

		[DataMember(IsRequired = true)]
		[ProtoMember(99, IsRequired = true)]
		public string UserName { get; private set; }
	}
}
