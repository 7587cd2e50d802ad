using System;
using System.Text;
using jalneLio.Common;
using jalneLio.Common.Enums;

namespace LoyaltyProgramEngine.Operations
{
    /// <summary>
    /// Операция, требующая отправку WebHook
    /// </summary>
    public sealed class SendWebHookOperation : BaseOperation, INotificationOperation
    {
        /// <summary>
        /// subscriptionId may be null. The operation code is "SendPush". WalletNotificationType
        /// cannot be set and always holds the enum default.
        /// </summary>
        public SendWebHookOperation(Guid guestId, Guid? subscriptionId, string webHookText, TimeSpan webHookTtl, Guid actionId)
            : base(actionId)
        {
            GuestId = guestId;
            SubscriptionId = subscriptionId;
            NotificationText = webHookText;
            NotificationTtl = webHookTtl;
        }

        /// <summary>
        /// Код операции
        /// </summary>
        public override string Code => "SendPush";

        /// <summary>
        /// Идентификатор гостя
        /// </summary>
        public Guid GuestId { get; }
        
        /// <summary>
        /// Текст сообщения
        /// </summary>
        public string NotificationText { get; }

        /// <summary>
        /// Допустимый период доставки сообщения
        /// </summary>
        public TimeSpan NotificationTtl { get; }

        /// <summary>
        /// Путь на WebHook-сервер если определен
        /// </summary>
        public Guid? SubscriptionId { get; }

        /// <summary>
        /// Что можно сделать в ответном сообщении PUSH? Сейчас только установить данные клиента.
        /// </summary>
        public WalletNotificationType WalletNotificationType => default(WalletNotificationType);

        /// <summary>
        /// Строковое представление ID гостя
        /// </summary>
        private string guestIdString;

        /// <summary>
        /// Строковое представление ID гостя
        /// </summary>
        public string GuestIdString
        {
            get
            {
                // The text is cached on first read.
                return guestIdString ?? (guestIdString = GuestId.ToString());
            }
        }

        /// <summary>
        /// Добавляет в StringBuilder представление операции
        /// </summary>
        /// <param name="sb">Тест</param>
        public override StringBuilder AppendToStringBuilder(StringBuilder sb)
        {
            // The log names the guest, not the subscription.
            return base.AppendToStringBuilder(sb)
                .Append(", send webhook to ", GuestIdString);
        }
    }
}
