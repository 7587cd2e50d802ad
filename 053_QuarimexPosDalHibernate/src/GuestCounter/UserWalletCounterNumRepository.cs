/*
 * Keeps numeric counters attached to user wallets by plugging the wallet-specific query, entity
 * constructor, parent lookup and bulk delete into AbstractCounterRepository. Reads, writes and the
 * insert-or-update logic all come from the base class.
 */
using System;

using Quarimex.Pos.Domain.BO;
using Quarimex.Pos.Domain.BO.Counter;
using jalneLio.Common.Enums;

using NHibernate;
using NHibernate.Criterion;

namespace Quarimex.Pos.Dal.Hibernate.GuestCounter
{
    public class UserWalletCounterNumRepository : AbstractCounterRepository<decimal, UserWallet>
    {
        protected override AbstractCounter<decimal, UserWallet> GetCounterInternal(ISession session, UserWallet userWallet, CounterMetric metric)
        {
            return session.QueryOver<UserWalletCounterNum>()
                .Where(Restrictions.Eq(UserWalletIdProperty, userWallet.Id))
                .Where(Restrictions.Eq(MetricProperty, metric))
                .SingleOrDefault();
        }

        public override void DeleteByParentEntity(ISession session, Guid parentEntityId)
        {
            // UserWalletRepository.Import calls this to clear a wallet's counters, across all
            // metrics, before it removes that wallet row.
            var uwcns = session.QueryOver<UserWalletCounterNum>().Where(cnt => cnt.Parent.Id == parentEntityId).List();
            foreach(var uwcn in uwcns)
            {
                Remove(session, uwcn);
            }
        }

        protected override AbstractCounter<decimal, UserWallet> Create(UserWallet userWallet, CounterMetric metric, DateTime updateTime)
        {
            return new UserWalletCounterNum(userWallet, metric, updateTime);
        }

        public override UserWallet GetParentEntity(ISession session, Guid parentEntityId)
        {
            // Unlike the guest repository, which calls GetById, this loads the parent through
            // TryGetById.
            return Quarimex.Pos.Domain.Repositories.UserWallet.TryGetById(session, parentEntityId);
        }

        private IProjection UserWalletIdProperty = Projections.Property<UserWalletCounterNum>(gcn => gcn.Parent.Id);
        private IProjection MetricProperty = Projections.Property<UserWalletCounterNum>(gcn => gcn.Metric);
    }
}
