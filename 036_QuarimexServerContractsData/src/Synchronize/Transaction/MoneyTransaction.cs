/*
 * Base for money transactions, adding a sum and an optional action id to the common transaction
 * fields.
 */
using System;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data.Synchronize.Transaction
{
	[DataContract]
	public abstract class MoneyTransaction : Transaction
	{
		protected MoneyTransaction()
		{
		}

		/// <summary>
		/// actionId defaults to null, so derived constructors that omit it leave ActionId unset.
		/// </summary>
		protected MoneyTransaction(Guid id, decimal sum, DateTimeOffset createdOn, Guid? actionId = null) : base(id, createdOn)
		{
			Sum = sum;
			ActionId = actionId;
		}

		[DataMember(Name = "sum")]
		public decimal Sum { get; set; }

		[DataMember(Name = "actionId")]
		public Guid? ActionId { get; set; }
	}
}
