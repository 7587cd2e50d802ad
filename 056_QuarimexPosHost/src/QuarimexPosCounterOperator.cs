/*
 * Base class that answers the loyalty engine's counter queries for one kind of parent entity. Each
 * query is checked against the periods the metric allows. The metric and period are then mapped to
 * domain enums, and the repository supplied by the subclass loads the parent and its counter. The
 * counter is converted to the requested type.
 */
using System;
using LoyaltyProgramEngine.Context.Counter;
using LoyaltyProgramEngine.Context.OperatorInterfaces;
using Quarimex.Pos.Converters.Counters;
using Quarimex.Pos.Domain.Dal;
using NHibernate;

namespace Quarimex.Pos.Host
{
    internal abstract class QuarimexPosCounterOperator<TParentEntity> : ICounterOperator<CounterMetric>
    {
        private readonly ISession session;

        /// <summary>
        /// Subclasses choose the repository by value type and can throw for value types they do not
        /// store.
        /// </summary>
        protected abstract ICounterRepository<TValue, TParentEntity> GetRepository<TValue>();

        protected QuarimexPosCounterOperator(ISession session)
        {
            this.session = session;
        }

        public TValue GetCounterValue<TValue>(Guid parentEntityId, CounterMetric metric, CounterPeriod period)
        {
            // A metric asked for with a period it does not allow throws before any database
            // access.
            if(!metric.IsAllowed(period))
            {
                throw new NotSupportedException(string.Format("CounterMetric {0} does not support period {1}.", metric, period));
            }

            var counterMetric = ConvertToBO(metric);

            var repository = this.GetRepository<TValue>();

            var parentEntity = repository.GetParentEntity(session, parentEntityId);

            // An unknown parent returns default(TValue), for example 0 for decimal, rather than
            // throwing.
            if(parentEntity == null)
            {
                return default(TValue);
            }

            var counter = repository.GetCounterValue(session, parentEntity, counterMetric, CounterConverter.FromEngine(period));

            // Convert.ChangeType needs the stored value to be convertible to TValue, and throws
            // otherwise.
            return (TValue)Convert.ChangeType(counter, typeof(TValue));
        }

        private static Domain.BO.Counter.CounterMetric ConvertToBO(CounterMetric metric)
        {
            switch (metric)
            {
                case CounterMetric.Count: return Domain.BO.Counter.CounterMetric.Count;
                case CounterMetric.Discount: return Domain.BO.Counter.CounterMetric.Discount;
                case CounterMetric.Sum: return Domain.BO.Counter.CounterMetric.Sum;
                case CounterMetric.FixedDiscount: return Domain.BO.Counter.CounterMetric.FixedDiscount;
                // Any engine metric with no domain counterpart is rejected here.
                default:
                    throw new ArgumentOutOfRangeException("metric", metric, null);
            }
        }
    }
}
