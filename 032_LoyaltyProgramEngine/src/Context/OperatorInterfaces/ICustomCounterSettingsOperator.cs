using jalneLio.Common.Enums;
using LoyaltyProgramEngine.Conditions;

namespace LoyaltyProgramEngine.Context.OperatorInterfaces
{
    /// <summary>
    /// Settings of the custom counter periods (Custom0..Custom4).
    /// </summary>
    public interface ICustomCounterSettingsOperator
    {
        bool AreCustomCountersEnabled();

        bool IsCustomCounterReady(OrderHistoryPeriod period);

        int GetPeriodInDays(CounterPeriod period);
    }
}
