using System;

// ReSharper disable once CheckNamespace
namespace LoyaltyProgramEngine.Actions
{
    /// <summary>
    /// Настройки действия <see cref="BaseSendSmsAction"/>.
    /// Отправить смс.
    /// </summary>
    public sealed class SendSmsActionSettings : IActionConditionSettings
    {
        /// <summary>
        /// Текст смс.
        /// </summary>
        public string SmsText { get; set; }
        /// <summary>
        /// Срок годности смс.
        /// </summary>
        public TimeSpan SmsTtl { get; set; }
        /// <summary>
        /// Час отправки смс.
        /// </summary>
        public int SendingHour { get; set; }
        /// <summary>
        /// Период времени для срабатывания действия, если оно не сработало по каким-то причинам.
        /// </summary>
        public int? RetryPeriod { get; set; }
    }
}
