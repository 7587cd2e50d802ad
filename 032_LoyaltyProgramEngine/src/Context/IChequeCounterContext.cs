/*
 * Counter queries for printing. They return sums and counts of not-sent orders for a period, and a
 * decimal counter value looked up by parent entity type, entity id, metric and period.
 */
using System;
using jalneLio.Common.Enums;

namespace LoyaltyProgramEngine.Context
{
    /// <summary>
    /// Общий интерфейс для IOrderActionContext, IGuestCounterLoyaltyContext для печати
    /// </summary>
    public interface IChequeCounterContext
    {
        decimal GetNotSentOrdersSum(CounterPeriod counterPeriod);
        int GetNotSentOrdersCount(CounterPeriod counterPeriod);
        decimal GetDecimalCounterValue(CounterParentEntityType parentEntityType, Guid parentEntityId, CounterMetric metric, CounterPeriod period);
        CounterPeriodsMask PeriodsToLogOrderSums { get; }
    }
}
