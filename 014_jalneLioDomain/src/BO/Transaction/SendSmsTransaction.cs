/*
 * Holds an SMS text and expiry for a login; the only constructor is protected and sets nothing.
 */
using System;
using jalneLio.Common.Enums;

namespace jalneLio.Domain.BO.Transaction
{
    /// <summary>
    /// Транзакция отправки СМС.
    /// </summary>
    public class SendSmsTransaction : Transaction
    {
        protected SendSmsTransaction() { }

        public virtual string SmsText { get; set; }

        /// <summary>
        /// Nothing shown assigns this, and only this class or a subclass can.
        /// </summary>
        public virtual DateTimeOffset SmsDieTime { get; protected set; }

        public override SpecificLoginInfo SpecificLoginInfo { get; set; }

        public override TransactionType TransactionType => TransactionType.SendSms;
    }
}
