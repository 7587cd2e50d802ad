/*
 * Finds coupons by number and purges soft-deleted coupons in batches ordered by id. RemoveDeleted
 * reads one batch of deleted coupon ids, then loads the transactions linked to them with their
 * export flags. A coupon is removed only if it has no such transactions or all of them are
 * exported. Those transactions' exchange-state rows and the transactions themselves go first, then
 * the coupons. The returned last id lets the caller continue with the next batch.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Quarimex.Pos.Domain.BO.Coupon;
using Quarimex.Pos.Domain.BO.ExchangeState;
using Quarimex.Pos.Domain.BO.Transaction;
using Quarimex.Pos.Domain.Dal;
using Quarimex.Pos.Domain;
using jalneLio.Common.Hibernate;
using jalneLio.Common.Hibernate.DAL;
using NHibernate.Criterion;
using NHibernate.Transform;

namespace Quarimex.Pos.Dal.Hibernate
{
	public class CouponRepository : Repository<Coupon>, ICouponRepository
	{
		private static readonly IProjection NumberProperty = Projections.Property<Coupon>(d => d.Number);
		private static readonly IProjection IsDeletedProperty = Projections.Property<Coupon>(d => d.IsDeleted);

		public Coupon TryGetByNumber(NHibernate.ISession session, string number)
		{
			// The number is matched case-insensitively. Among several matches, a non-deleted
			// coupon wins, then the earliest WhenActivated, then a reusable coupon.
			return session
				.QueryOver<Coupon>()
				.FilterByCaseInsensitiveString(NumberProperty, number)
				.OrderBy(c => c.IsDeleted).Asc
				.ThenBy(c => c.WhenActivated).Asc
				.ThenBy(c => c.Reusable).Desc
				.List()
				.FirstOrDefault();
		}

		/// <summary>
		/// startFromId is exclusive. The returned lastRemovedId is the last id examined in the
		/// batch, removed or not, so passing it back moves past coupons kept for unexported
		/// transactions. Returns (0, null) once no deleted coupon lies beyond the start id.
		/// </summary>
		public (int removed, Guid? lastRemovedId) RemoveDeleted(NHibernate.ISession session, int batchSize, Guid? startFromId)
		{
			var query = session.QueryOver<Coupon>().Where(Restrictions.Eq(IsDeletedProperty, true));
			if (startFromId != null)
			{
				query = query.Where(Restrictions.Gt(IdProperty, startFromId.Value));
			}

			var ids = query
				.Select(IdProperty)
				.OrderBy(IdProperty).Asc
				.Take(batchSize)
				.List<Guid>();
			if (ids.Count == 0)
			{
				return (0, null);
			}

			CouponTransaction transaction = null;
			CouponTransactionDto dto = null;

			// Each exchange-state row becomes one DTO, and the DTOs are grouped by coupon. For
			// example, coupon A with rows exported=true and exported=false maps to an array of two
			// DTOs, so A is kept.
			var transactionsDtosByCouponId = session
				.QueryOver<TransactionExchangeState>()
				.JoinAlias(tes => tes.Transaction, () => transaction)
				.WhereRestrictionOn(() => transaction.Coupon.Id).IsIn(ids as ICollection)
				.SelectList(
					list => list
						.Select(() => transaction.Coupon.Id).WithAlias(() => dto.CouponId)
						.Select(() => transaction.Id).WithAlias(() => dto.TransactionId)
						.Select(tes => tes.IsExported).WithAlias(() => dto.TransactionIsExported))
				.TransformUsing(Transformers.AliasToBean<CouponTransactionDto>())
				.List<CouponTransactionDto>()
				.GroupBy(x => x.CouponId)
				.ToDictionary(x => x.Key, x => x.ToArray());
			var transactionIdsToRemove = new List<Guid>();
			var couponIdsToRemove = new List<Guid>();
			foreach (var couponId in ids)
			{
				if (transactionsDtosByCouponId.TryGetValue(couponId, out var transactionsDtos))
				{
					if (!transactionsDtos.Any(x => !x.TransactionIsExported))
					{
						couponIdsToRemove.Add(couponId);
						transactionIdsToRemove.AddRange(transactionsDtos.Select(x => x.TransactionId));
					}
				}
				else
				{
					// A coupon with no exchange-state rows at all is removed outright.
					couponIdsToRemove.Add(couponId);
				}
			}
			// Dependants are removed before the rows they point to: exchange states, then
			// transactions, then coupons.
			Repositories.TransactionExchangeState.RemoveBatch(session, transactionIdsToRemove);
			Repositories.Transaction.RemoveBatch(session, transactionIdsToRemove);
			return (RemoveBatch(session, couponIdsToRemove), ids.Last());
		}

		/// <summary>
		/// Target of AliasToBean, so its property names must match the aliases used in the
		/// projection.
		/// </summary>
		private class CouponTransactionDto
		{
			public Guid CouponId { get; set; }
			public Guid TransactionId { get; set; }
			public bool TransactionIsExported { get; set; }
		}
	}
}
