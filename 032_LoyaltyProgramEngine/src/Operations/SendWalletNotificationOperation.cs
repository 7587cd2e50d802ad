using System;
using System.Text;
using jalneLio.Common.Enums;

namespace LoyaltyProgramEngine.Operations
{
    /// <summary>
    /// Операция, требующая отправить сообщение на телефон гостя
    /// </summary>
    public sealed class SendWalletNotificationOperation : BaseOperation, INotificationOperation
    {
        /// <summary>
        /// The SMS text and lifetime are exposed through the interface names NotificationText and
        /// NotificationTtl. None of the arguments are validated.
        /// </summary>
        public SendWalletNotificationOperation(Guid guestId, WalletNotificationType walletNotificationType, string smsText, TimeSpan smsTtl, Guid actionId)
            : base(actionId)
        {
            GuestId = guestId;
            WalletNotificationType = walletNotificationType;
            NotificationText = smsText;
            NotificationTtl = smsTtl;
        }

        /// <summary>
        /// Код операции
        /// </summary>
        public override string Code => "SendSms";

        /// <summary>
        /// Идентификатор гостя
        /// </summary>
        public Guid GuestId { get; }
        
        /// <summary>
        /// Что можно сделать в ответном сообщении на SMS?
        /// </summary>
        public WalletNotificationType WalletNotificationType { get; }

        /// <summary>
        /// Текст сообщения
        /// </summary>
        public string NotificationText { get; }

        /// <summary>
        /// Допустимый период доставки сообщения
        /// </summary>
        public TimeSpan NotificationTtl { get; }

        /// <summary>
        /// Добавляет в StringBuilder представление операции
        /// </summary>
        /// <param name="sb">Тест</param>
        public override StringBuilder AppendToStringBuilder(StringBuilder sb)
        {
            // The log shows only the notification type. The guest, text and lifetime are left out.
            return base.AppendToStringBuilder(sb)
                .Append($", send notification '{WalletNotificationType}");
        }
    }
}
