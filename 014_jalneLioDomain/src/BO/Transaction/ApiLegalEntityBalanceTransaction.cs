/*
 * A legal entity balance change made through an API client login, recorded as already confirmed.
 */
using System;
using jalneLio.Domain.BO.Api;
using JetBrains.Annotations;

namespace jalneLio.Domain.BO.Transaction
{
	public class ApiLegalEntityBalanceTransaction : LegalEntityBalanceTransaction
	{
		public virtual ApiClientLoginEntry ApiClientLoginEntry { get; protected set; }

		[UsedImplicitly]
		protected ApiLegalEntityBalanceTransaction() {}

		public ApiLegalEntityBalanceTransaction(ApiClientLoginEntry apiClientLoginEntry,
			DaldeZa.LegalEntity legalEntity, int balanceChange) : base(legalEntity)
		{
			// Rejects a null API client entry, but only after the base constructor has already run
			// with the legal entity.
			if (apiClientLoginEntry == null) {
				throw new ArgumentNullException(nameof(apiClientLoginEntry));
			}
			ApiClientLoginEntry = apiClientLoginEntry;
			BalanceChange = balanceChange;
			Status = Loyalty.Common.Notifications.Sms.LegalEntityBalanceTransactionStatus.Confirmed;
		}
	}
}
