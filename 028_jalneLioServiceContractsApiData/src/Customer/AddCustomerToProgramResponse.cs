/*
 * Response carrying two wallet ids. The constructor sets both, and their private setters leave
 * them readable but not reassignable by other code.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Customer
{
	[DataContract]
	public class AddCustomerToProgramResponse
	{
		public AddCustomerToProgramResponse(Guid userWalletId, Guid walletId)
		{
			UserWalletId = userWalletId;
			WalletId = walletId;
		}

		[DataMember(Name = "userWalletId")]
		public Guid UserWalletId { get; private set; }
		[DataMember(Name = "walletId")]
		public Guid WalletId { get; private set; }
	}
}
