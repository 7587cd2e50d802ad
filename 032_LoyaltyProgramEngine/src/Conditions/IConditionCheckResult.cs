using System;
using System.Collections.Generic;
using LoyaltyProgramEngine.Operations;

namespace LoyaltyProgramEngine.Conditions
{
    /// <summary>
    /// Logs by appending to the shared StringBuilder rather than building its own string.
    /// </summary>
    public interface IConditionCheckResult : IAppendableToStringBuilder
    {
        bool IsSatisfied { get; }

        /// <summary>
        /// Включённые дополнительные условия посчитали, что условие выполнено x раз
        /// </summary>
        int? ActivationsCount { get; }

        /// <summary>
        /// Причина, почему не прошла активация действия
        /// </summary>
        string LogFailReason { get; }

        /// <summary>
        /// Следует игнорировать при увеличении количества раз срабатывания
        /// </summary>
        bool IgnoreForMultiplier { get; }
    }

    /// <summary>
    /// SatisfiedOrderItems is a set, so each matching item id appears only once.
    /// </summary>
    public interface IHappyHourConditionCheckOrderItemsResult : IConditionCheckResult
    {
        /// <summary>
        /// id позиций в заказе, удовлетворяющих условиям
        /// </summary>
        ISet<Guid> SatisfiedOrderItems { get; }
    }
}
