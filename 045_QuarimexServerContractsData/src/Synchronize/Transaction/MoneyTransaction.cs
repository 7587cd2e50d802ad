/*
 * Base for transactions that move a sum, with an optional action id; both optional constructor
 * arguments default to null, so subclasses may omit them.
 */
using System;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data.Synchronize.Transaction
{
	[DataContract]
	public abstract class MoneyTransaction : Transaction
	{
		protected MoneyTransaction(Guid id, decimal sum, DateTimeOffset createdOn, Guid? actionId = null, Guid? terminalGroupId = null)
			: base(id, createdOn, terminalGroupId)
		{
			Sum = sum;
			ActionId = actionId;
		}

		protected MoneyTransaction()
		{
		}

		[DataMember(Name = "sum")]
		public decimal Sum { get; set; }

		[DataMember(Name = "actionId")]
		public Guid? ActionId { get; set; }
	}
}
