using System;

namespace LoyaltyProgramEngine.Actions
{
    /// <summary>
    /// Настройки фиксированной скидки на заказ
    /// </summary>
    [Serializable]
    public sealed class OrderFixedSumDiscountActionSettings : IActionConditionSettings
    {
        /// <summary>
        /// Сумма скидки
        /// </summary>
        public decimal DiscountSum;
    }
}
