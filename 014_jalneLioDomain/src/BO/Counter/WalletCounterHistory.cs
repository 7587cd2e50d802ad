/*
 * Stores a wallet's counter totals as of EndOfPeriodDate: the total sum and count, the refill
 * count and the sum paid from the wallet, together with the highest revision they include. All
 * values come in through the constructor and have no public setters.
 */
using System;
using jalneLio.Common.Domain.BO.DB;

namespace jalneLio.Domain.BO.Counter
{
	public class WalletCounterHistory : BaseGenericEntity<int>, ICompanyIdLinkedEntity
	{
		protected WalletCounterHistory()
		{
		}

		public WalletCounterHistory(short companyId, Guid walletId, DateTimeOffset endOfPeriodDate, long maxRevision, decimal totalSum,
			int totalCount, int refillWalletCount, decimal payFromWalletSum)
		{
			CompanyId = companyId;
			WalletId = walletId;

			EndOfPeriodDate = endOfPeriodDate;

			MaxRevision = maxRevision;

			TotalSum = totalSum;
			TotalCount = totalCount;

			RefillWalletCount = refillWalletCount;
			PayFromWalletSum = payFromWalletSum;
		}


		public virtual short CompanyId { get; protected set; }
		public virtual Guid WalletId { get; protected set; }

		public virtual DateTimeOffset EndOfPeriodDate { get; protected set; }

		public virtual long MaxRevision { get; protected set; }
		public virtual int TotalCount { get; protected set; }
		public virtual decimal TotalSum { get; protected set; }

		public virtual int RefillWalletCount { get; protected set; }
		public virtual decimal PayFromWalletSum { get; protected set; }

		/// <summary>
		/// Empty override, so the int id is never generated by the entity itself.
		/// </summary>
		public override void GenerateIdIfEmpty()
		{
		}
	}
}
