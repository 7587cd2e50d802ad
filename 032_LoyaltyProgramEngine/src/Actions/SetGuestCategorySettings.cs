using System;
using LoyaltyProgramEngine.Conditions;

// ReSharper disable once CheckNamespace
namespace LoyaltyProgramEngine.Actions
{
    /// <summary>
    /// Настройки действия <see cref="BaseSetGuestCategoryAction"/>.
    /// </summary>
    public sealed class SetGuestCategorySettings : IActionConditionSettings
    {
        /// <summary>
        /// Категория, которую нужно установить.
        /// </summary>
        public Guid? GuestCategoryId;
        /// <summary>
        /// Час срабатывания действия (округление до скольки часов).
        /// </summary>
        public int? HourOfSet { get; set; }
        /// <summary>
        /// Период времени для срабатывания действия, если оно не сработало по каким-то причинам.
        /// </summary>
        public int? RetryPeriod { get; set; }
        /// <summary>
        /// Гость, которому нужно установить категорию.
        /// </summary>
        public AffectedGuest AffectedGuest;
    }
}
