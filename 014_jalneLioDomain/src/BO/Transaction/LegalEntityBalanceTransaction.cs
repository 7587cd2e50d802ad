/*
 * Base entity for changes to a legal entity's integer balance, with a status and a creation time.
 * The protected constructor demands a legal entity, and two static factories build the subclasses
 * after checking the acting login for null.
 */
using System;
using jalneLio.Common;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Domain.BO.DaldeZa;
using Loyalty.Common.Notifications.Sms;

namespace jalneLio.Domain.BO.Transaction
{
	public class LegalEntityBalanceTransaction : BaseEntity
	{
		private LegalEntity legalEntity;

		protected LegalEntityBalanceTransaction()
		{
		}

		protected LegalEntityBalanceTransaction(LegalEntity legalEntity)
		{
			if (legalEntity == null)
				throw new ArgumentNullException("legalEntity");

			this.legalEntity = legalEntity;
			// The creation time is stored as a DateTime with no offset, unlike the DateTimeOffset
			// used by the other transaction types.
			WhenCreated = SystemTime.Now;
		}

		public virtual LegalEntity LegalEntity
		{
			get { return legalEntity; }
			protected set { legalEntity = value; }
		}

		public virtual int BalanceChange { get; set; }

		public virtual bool UseCustomProviderSettins { get; set; }

		public virtual DateTime WhenCreated { get; protected set; }

		/// <summary>
		/// Left at the enum's default unless a subclass or caller sets it; the DaldeZa subclass
		/// sets Approved.
		/// </summary>
		public virtual LegalEntityBalanceTransactionStatus Status { get; set; }

		public static DaldeZaLegalEntityBalanceTransaction CreateBizTransaction(LegalEntity legalEntity, int cost, DaldeZaLoginEntry user, string comment)
		{
			if (user == null)
				throw new ArgumentNullException("user");

			return new DaldeZaLegalEntityBalanceTransaction(user, legalEntity, comment, cost);
		}

		/// <summary>
		/// The balance argument is passed straight through as the new transaction's value.
		/// </summary>
		public static ApiLegalEntityBalanceTransaction CreateApiTransaction(LegalEntity legalEntity, int balance, jalneLio.Domain.BO.Api.ApiClientLoginEntry loginEntry)
		{
			if (loginEntry == null)
				throw new ArgumentNullException("loginEntry");

			return new ApiLegalEntityBalanceTransaction(loginEntry, legalEntity, balance);
		}
	}
}
