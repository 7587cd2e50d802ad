/*
 * Records the closing of an order with its sum, dated by the order's close time and tied to no
 * wallet. One constructor takes the guest and sum from the caller and checks that the guest
 * belongs to the order's company. The other reads both from the order and requires a close sum.
 * Both copy the order's AffectedCounters flag.
 */
#nullable enable
using System;
using System.ComponentModel.DataAnnotations.Schema;
using jalneLio.Common.Domain;
using jalneLio.Common.Enums;
using jalneLio.Domain.BO.JalneLioOperations;
using jalneLio.Domain.DAL.Counter;

namespace jalneLio.Domain.BO.Transaction
{
	/// <summary>
	/// Выполняется по окончании(зовершении/закрытии/оплате) заказа, в котором были применены скидки.
	/// </summary>
	public class CloseOrderTransaction : MoneyTransaction, IAffectCountersTransactionInfo
	{
		public override TransactionType TransactionType => TransactionType.CloseOrder;

		/// <summary>
		/// Counter handling gets neither a wallet nor a count from this transaction, since it
		/// carries no wallet.
		/// </summary>
		[CompanyExportIgnore]
		Guid? IAffectCountersTransactionInfo.WalletId => null;

		[CompanyExportIgnore]
		int? IAffectCountersTransactionInfo.Count => null;

		private JalneLioOrder order;
		public override JalneLioOrder Order
		{
			get => order;
			set => order = value;
		}

		public CloseOrderTransaction(JalneLioOrder order, SpecificLoginInfo? user, decimal sum, Guid? terminalGroupId)
			: base(order.Organization.Company, sum, terminalGroupId, order.CloseTime)
		{
			// A null guest skips the company check, so a close without a guest is allowed.
			if (user != null && user.Company.Id != order.Organization.CompanyId)
			{
				throw new ArgumentException($"Guest {user.Id} company {user.Company} differs from order company {order.Organization.CompanyId}.");
			}

			this.order = order;
			SpecificLoginInfo = user;
			AffectedCounters = order.AffectedCounters;
		}

		public CloseOrderTransaction(JalneLioOrder order, Guid? terminalGroupId = null)
			: base(order.Organization.Company, order.CloseOrderSum ?? 0, terminalGroupId, order.CloseTime)
		{
			if (!order.CloseOrderSum.HasValue)
			{
				throw new ArgumentNullException(nameof(order.CloseOrderSum), "CloseOrderSum can't be null for CloseOrderTransaction.");
			}

			this.order = order;
			SpecificLoginInfo = order.SpecificLoginInfo;
			AffectedCounters = order.AffectedCounters;
		}

		/// <summary>
		/// Required by NH
		/// </summary>
		protected CloseOrderTransaction()
		{
		}
	}
}
