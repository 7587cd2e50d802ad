using System.Collections.Generic;

// ReSharper disable once CheckNamespace
namespace LoyaltyProgramEngine.Actions
{
    /// <summary>
    /// Настройки действия <see cref="BaseSpecialPriceAction"/>.
    /// </summary>
    public sealed class SpecialPriceSettings : IActionConditionSettings
    {
        /// <summary>
        /// Учитывать ли модификаторы позиций (при расчете количества позиций для условий).
        /// </summary>
        public bool IncludeModifiers;

        /// <summary>
        /// Позиции, к которым применяются особые условия.
        /// </summary>
        public List<SpecialPriceItem> Items;
    }
}
