/*
 * A legal entity balance change made by a logged-in user with a comment, approved as soon as it is
 * created.
 */
using System;
using jalneLio.Domain.BO.DaldeZa;
using Loyalty.Common.Notifications.Sms;

namespace jalneLio.Domain.BO.Transaction
{
	public class DaldeZaLegalEntityBalanceTransaction : LegalEntityBalanceTransaction
	{
		private DaldeZaLoginEntry daldeZaLoginEntry;
		private string comment;

		public virtual DaldeZaLoginEntry DaldeZaLoginEntry
		{
			get { return daldeZaLoginEntry; }
			protected set { daldeZaLoginEntry = value; }
		}

		public virtual string Comment
		{
			get { return comment; }
			protected set { comment = value; }
		}

		protected DaldeZaLegalEntityBalanceTransaction()
		{
		}

		public DaldeZaLegalEntityBalanceTransaction(DaldeZaLoginEntry loginEntry, LegalEntity legalEntity, string comment, int balanceChange) : base(legalEntity)
		{
			// The base constructor runs first, so a null legal entity fails before this login
			// check.
			if (loginEntry == null)
				throw new ArgumentNullException("loginEntry");

			daldeZaLoginEntry = loginEntry;
			// The comment may be null; only the login entry and the legal entity are checked.
			this.comment = comment;
			BalanceChange = balanceChange;
			Status = LegalEntityBalanceTransactionStatus.Approved;
		}
	}
}
