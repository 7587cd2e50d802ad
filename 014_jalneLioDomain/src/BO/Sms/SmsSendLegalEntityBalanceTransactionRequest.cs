/*
 * A persisted SMS send request linked to a legal entity balance transaction. The public
 * constructor requires the transaction, and the protected parameterless one leaves it unset.
 */
using System;
using jalneLio.Domain.BO.Transaction;

namespace jalneLio.Domain.BO.Sms
{
	[Serializable]
	public class SmsSendLegalEntityBalanceTransactionRequest : SmsSendRequest
	{
		public virtual LegalEntityBalanceTransaction Transaction
		{
			get { return transaction; }
			protected set { transaction = value; }
		}

		#region Fields
		private LegalEntityBalanceTransaction transaction;
		#endregion

		#region .ctor

		protected SmsSendLegalEntityBalanceTransactionRequest() { }
		public SmsSendLegalEntityBalanceTransactionRequest(LegalEntityBalanceTransaction transaction)
		{
			if(transaction == null)
			{
				throw new ArgumentNullException(nameof(transaction));
			}

			this.transaction = transaction;
		}
		#endregion
	}
}
