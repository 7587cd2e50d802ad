using System;
using jalneLio.Common.Enums;
using jalneLio.Common.Enums.Notifications;

namespace jalneLio.Common.Notifications.ExternalLogging
{
    /// <summary>
    /// Информация о логе отправки нотификации.
    /// Заполняется как при успешной, так и при неуспешной отправке.
    /// </summary>
    public sealed class ExternalLogNotificationInfo : IExternalLogEntity
    {
        /// <summary>
        /// Defaults to construction time. CreateCopy carries it over, so copies share the same
        /// timestamp.
        /// </summary>
        public DateTimeOffset Created { get; set; } = SystemTime.UtcNowOffset;
        public Guid Id { get; set; }
        public short CompanyId { get; set; }

        /// <summary> Организация или сеть. Зависит от настроек уведомлений.</summary>
        public Guid OrganizationOrNetworkId { get; set; }

        /// <summary> Тип нотификации </summary>
        public ExternalLogNotificationType NotificationType { get; set; }

        /// <summary> ИД карт-программы</summary>
        public Guid? ProgramId { get; set; }

        /// <summary> ИД корпоративного питания</summary>
        public Guid? CorporateNutritionId { get; set; }

        public Guid? SubscriptionId { get; set; }

        /// <summary> Тест нотификации</summary>
        public string Message { get; set; }

        /// <summary> Кого уведомили </summary>
        public Guid? LoginEntryId { get; set; }

        /// <summary> Карта в карт-программе </summary>
        public Guid? MagnetCardId { get; set; }

        /// <summary> Токен устройства для пуш-оповещения</summary>
        public string PushToken { get; set; }

        /// <summary> Телефон для уведомления через СМС </summary>
        public string Phone { get; set; }

        /// <summary> Почта для уведомления по e-mail</summary>
        public string Email { get; set; }

        /// <summary> Для какого заказа нотификация</summary>
        public Guid? OrderId { get; set; }

        /// <summary> Для какого начисления или списания нотификация </summary>
        public decimal Sum { get; set; }

        /// <summary> Текущий баланс </summary>
        public decimal Balance { get; set; }

        /// <summary> На какой системе произошло логирование </summary>
        public ServerInstance Site { get; set; }

        /// <summary>
        /// Makes a copy, optionally with a different push token. Id, Phone, Email and Site are not
        /// copied and keep their defaults. A null pushToken keeps the original token.
        /// </summary>
        public ExternalLogNotificationInfo CreateCopy(string pushToken = null)
        {
            return new ExternalLogNotificationInfo
            {
                Created = Created,
                CompanyId = CompanyId,
                OrganizationOrNetworkId = OrganizationOrNetworkId,
                NotificationType = NotificationType,
                ProgramId = ProgramId,
                CorporateNutritionId = CorporateNutritionId,
                SubscriptionId = SubscriptionId,
                Message = Message,
                LoginEntryId = LoginEntryId,
                MagnetCardId = MagnetCardId,
                PushToken = pushToken ?? PushToken,
                OrderId = OrderId,
                Sum = Sum,
                Balance = Balance
            };
        }
    }
}
