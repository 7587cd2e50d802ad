using System;

namespace LoyaltyProgramEngine.Actions
{
    /// <summary>
    /// Настройки фиксированной наценки на заказ
    /// </summary>
    [Serializable]
    public sealed class OrderFixedSumIncreaseActionSettings : IActionConditionSettings
    {
        /// <summary>
        /// Сумма наценки
        /// </summary>
        public decimal IncreaseSum;
    }
}
