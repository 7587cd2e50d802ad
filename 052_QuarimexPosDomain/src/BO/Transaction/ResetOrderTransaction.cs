/*
 * Transaction recording a reset of an order. The constructor takes the order and keeps only its
 * id.
 */
using System;

namespace Quarimex.Pos.Domain.BO.Transaction
{
	public class ResetOrderTransaction : Transaction
	{
		public ResetOrderTransaction(PosOrder order, DateTimeOffset createdOn, Guid? terminalGroupId)
			:base(createdOn, terminalGroupId)
		{
			// A null order is rejected before its Id is read.
			if (order == null)
			{
				throw new ArgumentNullException(nameof(order));
			}
			OrderId = order.Id;
		}

		public ResetOrderTransaction()
		{
		}
	}
}
