/*
 * Records a change to a counter metric for a guest within an order, with the change held as the
 * decimal Diff. It derives from LightweightTransaction, not Transaction, so it cannot be placed in
 * a Transaction array such as SynchronizeTransactionsRequest.Transactions.
 */
using System;
using System.Runtime.Serialization;
using Quarimex.Server.Contracts.Data.Synchronize.Operational;

namespace Quarimex.Server.Contracts.Data.Synchronize.Transaction
{
	[DataContract]
	public class ChangeCounterValueTransaction : LightweightTransaction, IPosGuestLinkedEntity
	{
		public ChangeCounterValueTransaction(Guid id, Guid orderId, DateTimeOffset createdOn, Guid posGuestId, Guid? mainServerGuestId, Guid counterMetricId, decimal diff, Guid? terminalGroupId)
			: base(id, createdOn)
		{
			OrderId = orderId;
			PosGuestId = posGuestId;
			MainServerGuestId = mainServerGuestId;
			CounterMetricId = counterMetricId;
			Diff = diff;
			TerminalGroupId = terminalGroupId;
		}

		public ChangeCounterValueTransaction()
		{
		}

		[DataMember(Name = "orderId")]
		public Guid OrderId { get; set; }

		[DataMember(Name = "guestId")]
		public Guid? MainServerGuestId { get; set; }

		/// <summary>
		/// PosGuestId is non-nullable here, so the explicit interface member below widens it to
		/// Guid? to satisfy IPosGuestLinkedEntity; callers going through the interface never get
		/// null.
		/// </summary>
		[DataMember(Name = "posGuestId")]
		public Guid PosGuestId { get; set; }

		Guid? IPosGuestLinkedEntity.PosGuestId => PosGuestId;

        [DataMember(Name = "counterMetricId")]
		public Guid CounterMetricId { get; set; }

		[DataMember(Name = "diff")]
		public decimal Diff { get; set; }

		[DataMember(Name = "terminalGroupId")]
		public Guid? TerminalGroupId { get; set; }
	}
}
