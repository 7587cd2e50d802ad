using System;
using Brarovo.Framework.Common;

// ReSharper disable once CheckNamespace
namespace LoyaltyProgramEngine.Actions
{
    /// <summary>
    /// Настройки действия <see cref="BaseResetBalanceAction"/>.
    /// </summary>
    public sealed class ResetBalanceSettings : IActionConditionSettings
    {
        /// <summary>
        /// Defaults to 30 days when not configured.
        /// </summary>
        public int BonusExpirationPeriodInDays = 30;
        private int hourOfReset;
        /// <summary>
        /// Час списания бонусов.
        /// </summary>
        public int HourOfReset
        {
            get { return hourOfReset; }
            set
            {
                // Rejects anything outside 0 to 23. The value is an hour of the day.
                if (value < 0 || value > 23)
                {
                    throw new ArgumentOutOfRangeException("value", "HourOfReset must be an integer value between 0 and 23.");
                }

                hourOfReset = value;
            }
        }

        /// <summary>
        /// Период времени для срабатывания действия, если оно не сработало по каким-то причинам.
        /// </summary>
        public int? RetryPeriod { get; set; }

        /// <summary>
        /// Шаблоны сообщений.
        /// </summary>
        public SendNotificationsSettings Notifications { get; set; }

        public SendWebHookSettings Push { get; set; }
    }
}
