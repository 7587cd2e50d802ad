/*
 * Records a change to one counter metric's value for an order and login, stored as a signed Diff.
 * It stands apart from the money transaction types: the caller supplies the Id, and the login and
 * order are kept only as ids.
 */
#nullable enable
using System;
using System.ComponentModel.DataAnnotations.Schema;
using jalneLio.Common;
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Enums;

namespace jalneLio.Domain.BO.Transaction
{
	public class ChangeCounterValueTransaction : BaseRevisionEntity, ITransaction
	{
		public virtual DateTimeOffset CreatedOn { get; protected set; }

		[CompanyExportIgnore("Not exists in db.")]
		public virtual TransactionType TransactionType => TransactionType.ChangeCounterValue;

		public virtual Guid OrderId { get; protected set; }

		public virtual SpecificLoginInfo SpecificLoginInfo { get; protected set; }

		public virtual Guid SpecificLoginInfoId { get; protected set; }

		public virtual bool AffectedCounters { get; set; }

		public virtual Guid CounterMetricId { get; protected set; }

		public virtual decimal Diff { get; protected set; }

		public virtual Company Company { get; protected set; }

		/// <summary>
		/// Derived from the Company reference, so reading it with Company unset throws.
		/// </summary>
		public virtual short CompanyId => Company.Id;

		public virtual Guid? TerminalGroupId { get; set; }

		/// <summary>
		/// Required by NH
		/// </summary>
		protected ChangeCounterValueTransaction()
		{
			// The parameterless path still gets a creation time, the current system time.
			CreatedOn = SystemTime.NowOffset;
		}

		public ChangeCounterValueTransaction(Guid id, Guid orderId, Guid specificLoginInfoId, Company company, Guid counterMetricId, decimal diff,  Guid? terminalGroupId, DateTimeOffset? createdOn = null)
		{
			Id = id;
			OrderId = orderId;
			SpecificLoginInfoId = specificLoginInfoId;
			Company = company;
			CounterMetricId = counterMetricId;
			// A null createdOn falls back to the current time. AffectedCounters stays false until
			// a caller sets it.
			CreatedOn = createdOn ?? SystemTime.NowOffset;
			Diff = diff;
			TerminalGroupId = terminalGroupId;
		}
	}
}
