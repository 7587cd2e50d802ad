using System;
using jalneLio.Common.Enums;

namespace LoyaltyProgramEngine.Context.OperatorInterfaces
{
    /// <summary>
    /// Reads a counter of a guest or a wallet: TMetric picks the counter, TValue is its value.
    /// </summary>
    public interface ICounterOperator<in TMetric, out TValue>
    {
        TValue GetCounterValue(Guid parentEntityId, TMetric metric, CounterPeriod period);
    }
}
