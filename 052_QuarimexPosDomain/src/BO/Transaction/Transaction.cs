/*
 * Abstract base of the transaction types, holding the creation time, order, guest, terminal group
 * and descriptive ids as settable virtual properties. Its constructors set only the time, the
 * terminal group and, in one overload, the order id, and subclasses fill the rest. OnCreated
 * receives an NHibernate session, runs the base hook, and then asks the TransactionExchangeState
 * repository to get or create an entry for this transaction.
 */
using System;
using jalneLio.Common.Domain.BO.DB;
using NHibernate;

namespace Quarimex.Pos.Domain.BO.Transaction
{
	public abstract class Transaction : BaseAutoIdRevisionEntity
	{
		#region Constructor

		protected Transaction()
		{
		}

		protected Transaction(DateTimeOffset createdOn, Guid? terminalGroupId)
		{
			CreatedOn = createdOn;
			TerminalGroupId = terminalGroupId;
		}

		protected Transaction(Guid? orderId, DateTimeOffset createdOn, Guid? terminalGroupId)
		{
			OrderId = orderId;
			CreatedOn = createdOn;
			TerminalGroupId = terminalGroupId;
		}

		#endregion

		#region Properties

		public virtual DateTimeOffset CreatedOn
		{
			get;
			set;
		}

		public virtual Guid? OrderId
		{
			get;
			set;
		}

		public virtual string LoyaltyProgramCode
		{
			get;
			set;
		}

		public virtual string Description
		{
			get;
			set;
		}

		public virtual string Source
		{
			get;
			set;
		}

		public virtual Guest Guest
		{
			get;
			set;
		}

		public virtual Guid? MarketingCampaignId
		{
			get;
			set;
		}

		public virtual Guid? CertificateId
		{
			get;
			set;
		}

		public virtual Guid? ActionId
		{
			get;
			set;
		}

		public virtual Guid? TerminalGroupId
		{
			get;
			set;
		}

		public override void OnCreated(ISession session)
		{
			base.OnCreated(session);
			// This runs after the base hook. TransactionUnconfirmed overrides OnCreated with an
			// empty body, so unconfirmed transactions skip both calls.
			Repositories.TransactionExchangeState.GetOrCreate(session, this);
		}

		#endregion
	}
}
