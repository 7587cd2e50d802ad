/*
 * A decimal counter bound to a user wallet, whose values merge by addition; for example, merging 5
 * and 3 gives 8.
 */
using System;
using jalneLio.Common.Enums;

namespace jalneLio.Domain.BO.Counter
{
	public class UserWalletCounterNum : AbstractCounter<decimal, UserWallet>
	{
		protected UserWalletCounterNum()
		{
		}


		public virtual Guid UserWalletId { get; protected set; }


		/// <summary>
		/// Passes userWallet to the base constructor twice, on either side of the metric.
		/// </summary>
		public UserWalletCounterNum(UserWallet userWallet, CounterMetric metric) : base(userWallet, metric, userWallet)
		{
		}


		public override decimal MergeValues(decimal current, decimal other)
		{
			return current + other;
		}
	}
}
