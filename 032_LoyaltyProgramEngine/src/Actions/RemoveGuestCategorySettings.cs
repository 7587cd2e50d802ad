using System;
using LoyaltyProgramEngine.Conditions;

// ReSharper disable once CheckNamespace
namespace LoyaltyProgramEngine.Actions
{
    /// <summary>
    /// Настройки действия <see cref="BaseRemoveGuestCategoryAction"/>.
    /// </summary>
    public sealed class RemoveGuestCategorySettings : IActionConditionSettings
    {
        /// <summary>
        /// Категория, которую следует снять.
        /// </summary>
        public Guid? GuestCategoryId;
        /// <summary>
        /// Час срабатывания действия (округление до скольки часов).
        /// </summary>
        public int? HourOfRemove { get; set; }
        /// <summary>
        /// Период времени для срабатывания действия, если оно не сработало по каким-то причинам.
        /// </summary>
        public int? RetryPeriod { get; set; }
        /// <summary>
        /// Гость, которому следует снять категорию.
        /// </summary>
        public AffectedGuest AffectedGuest;
    }
}
