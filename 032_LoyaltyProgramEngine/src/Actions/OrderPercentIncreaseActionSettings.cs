using System;

namespace LoyaltyProgramEngine.Actions
{
    /// <summary>
    /// Настройки процентной наценки на заказ
    /// </summary>
    [Serializable]
    public sealed class OrderPercentIncreaseActionSettings : IActionConditionSettings
    {
        /// <summary>
        /// Процент наценки
        /// </summary>
        public decimal IncreasePercent { get; set; }

        /// <summary>
        /// Следует ли учитывать наценку совместно со скидкой
        /// </summary>
        public bool CombineWithDiscounts { get; set; }
    }
}
