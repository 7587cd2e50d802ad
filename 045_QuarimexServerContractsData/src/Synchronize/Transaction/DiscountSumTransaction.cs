/*
 * Adds no members to MoneyTransaction; only its distinct type, registered under MessagePack union
 * key 7, sets it apart from other money transactions.
 */
using System;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data.Synchronize.Transaction
{
	[DataContract]
	public class DiscountSumTransaction : MoneyTransaction
	{
		public DiscountSumTransaction(Guid id, decimal sum, DateTimeOffset createdOn, Guid? actionId, Guid? terminalGroupId)
			: base(id, sum, createdOn, actionId, terminalGroupId)
		{
		}

		public DiscountSumTransaction()
		{
		}
	}
}
