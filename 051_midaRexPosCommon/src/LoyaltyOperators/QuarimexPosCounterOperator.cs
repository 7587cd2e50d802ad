/*
 * Base for counter operators that read decimal counter values of a parent entity. A subclass
 * supplies the repository for its parent type. GetCounterValue first checks that the engine allows
 * the metric and period pair, then resolves the parent entity, then asks the repository for the
 * value.
 */
using System;
using Quarimex.Pos.Domain.Dal;
using jalneLio.Common.Enums;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.OperatorInterfaces;
using NHibernate;

namespace midaRex.Pos.Common.LoyaltyOperators
{
    internal abstract class QuarimexPosCounterOperator<TParentEntity> : ICounterOperator<CounterMetric, decimal>
    {
        private readonly ISession session;

        /// <summary>
        /// Subclasses choose a repository per value type. This base only ever requests decimal.
        /// </summary>
        protected abstract ICounterRepository<TValue, TParentEntity> GetRepository<TValue>();

        protected QuarimexPosCounterOperator(ISession session)
        {
            this.session = session;
        }

        public decimal GetCounterValue(Guid parentEntityId, CounterMetric metric, CounterPeriod period)
        {
            // A metric and period pair that the engine does not allow throws before any database
            // access.
            if (!LoyaltyProgramEngine.Context.Counter.AllowedCounterPeriods.IsAllowed(metric, period))
            {
                throw new NotSupportedException(
                    $"CounterMetric {metric} does not support period {period}.");
            }

            var repository = GetRepository<decimal>();
            var parentEntity = repository.GetParentEntity(session, parentEntityId);
            // A missing parent entity yields 0 rather than an error.
            if (parentEntity == null)
            {
                return 0;
            }

            return repository.GetCounterValue(session, parentEntity, metric, period);
        }
    }
}
