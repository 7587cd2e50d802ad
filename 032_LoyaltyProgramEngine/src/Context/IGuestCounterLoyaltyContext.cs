using System;
using LoyaltyProgramEngine.Conditions;

namespace LoyaltyProgramEngine.Context
{
    /// <summary>
    /// Guest context with access to the guest's counters.
    /// </summary>
    public interface IGuestCounterLoyaltyContext : IGuestExtendedNotificationsContext, IChequeCounterContext
    {
        decimal GetLoyaltyCounterValue(Guid guestId, Guid metricId);

        bool AreCustomCountersEnabled();

        bool IsCustomCounterReady(OrderHistoryPeriod period);
    }
}
