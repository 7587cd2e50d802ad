/*
 * Provides two engine operators. One supplies user wallet counter values by mapping the decimal
 * value type to the wallet numeric counter repository. The other reports custom counter settings.
 * It caches, per order-history period, whether the counter is ready, so each period is queried
 * from the database at most once for the operator's lifetime. Period lengths are read from the
 * repository on every call.
 */
using System;
using Quarimex.Pos.Domain;
using Quarimex.Pos.Domain.BO;
using Quarimex.Pos.Domain.Dal;
using jalneLio.Common.Domain;
using jalneLio.Common.Enums;
using LoyaltyProgramEngine.Conditions;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.OperatorInterfaces;
using NHibernate;
using Brarovo.Framework.Common;

namespace midaRex.Pos.Common.LoyaltyOperators
{
    internal sealed class QuarimexPosUserWalletCounterOperator : QuarimexPosCounterOperator<UserWallet>
    {
        public QuarimexPosUserWalletCounterOperator(ISession session) : base(session)
        {
        }

        protected override ICounterRepository<TValue, UserWallet> GetRepository<TValue>()
        {
            if (typeof(TValue) == typeof(decimal))
            {
                // Decimal is the only value type supported. The cast through object lets the
                // concrete repository satisfy the generic return type.
                return (ICounterRepository<TValue, UserWallet>)(object)Repositories.UserWalletCounterNum;
            }

            throw new NotSupportedException("Not supported type " + typeof(TValue).FullName + ", for counter repository.");
        }
    }

    internal sealed class QuarimexPosCustomCounterSettingsOperator : ICustomCounterSettingsOperator
    {
        private readonly ISession session;

        /// <summary>
        /// Cache of readiness per period, created on first access with capacity for five entries.
        /// </summary>
        private System.Collections.Generic.Dictionary<OrderHistoryPeriod, bool> countersReadinessLazy;

        private System.Collections.Generic.Dictionary<OrderHistoryPeriod, bool> CountersReadiness => countersReadinessLazy ?? (countersReadinessLazy = new System.Collections.Generic.Dictionary<OrderHistoryPeriod, bool>(5));

        public QuarimexPosCustomCounterSettingsOperator(ISession session)
        {
            this.session = session;
        }

        public bool AreCustomCountersEnabled()
        {
            // Custom counters are reported as enabled unconditionally.
            return true;
        }

        public bool IsCustomCounterReady(OrderHistoryPeriod period)
        {
            // A cached answer, true or false, is returned without a database query.
            if (CountersReadiness.TryGetValue(period, out var contains))
            {
                return contains;
            }

            // On a cache miss, the period is converted to a counter period, checked in the
            // repository, and the result is stored for later calls.
            return CountersReadiness.GetOrAdd(period, p => Repositories.CustomCounterSettings.IsCounterReady(session, LoyaltyProgramEngine.Context.Counter.CounterHelper.ConvertToCounterPeriod(p)));
        }

        public int GetPeriodInDays(CounterPeriod period)
        {
            // Not cached; every call reads the setting for the given period.
            return Repositories.CustomCounterSettings.GetValue(session, period);
        }
    }
}
