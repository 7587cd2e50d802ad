using System.Runtime.Serialization;
using Brarovo.Framework.Common;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.MessageSubscription
{
    /// <summary>
    /// Message campaign settings and statistics. ProtoInclude 100 lets protobuf carry the derived
    /// MessagesSubscriptionInfo through this base type. Tag 100 must not clash with the member tags
    /// 1 to 41.
    /// </summary>
    [DataContract, ProtoContract]
    [ProtoInclude(100, typeof(MessagesSubscriptionInfo))]
    public class MessagesSubscription
    {
        /// <summary>
        /// Id рассылки.
        /// </summary>
        [ProtoMember(1, IsRequired = false)]
        [DataMember(IsRequired = false)]
        public System.Guid Id { get; set; }

        /// <summary>
        /// Юр.лицо.
        /// </summary>
        [ProtoMember(2, IsRequired = true)]
        [DataMember(IsRequired = true)]
        public LegalEntity LegalEntity { get; set; }


        /// <summary>
        /// Ресторан.
        /// </summary>
        [ProtoMember(3, IsRequired = false)]
        [DataMember(IsRequired = false)]
        public Organization Organization { get; set; }

        /// <summary>
        /// Сеть.
        /// </summary>
        [ProtoMember(4, IsRequired = false)]
        [DataMember(IsRequired = false)]
        public Network Network { get; set; }

        /// <summary>
        /// Название рассылки.
        /// </summary>
        [ProtoMember(5, IsRequired = true)]
        [DataMember(IsRequired = true)]
        public string Name { get; set; }

        /// <summary>
        /// Шаблон емейла.
        /// </summary>
        [ProtoMember(6, IsRequired = false)]
        [DataMember(IsRequired = false)]
        public string EmailTemplate { get; set; }

        /// <summary>
        /// Тема собщения.
        /// </summary>
        [ProtoMember(7, IsRequired = false)]
        [DataMember(IsRequired = false)]
        public string EmailSubject { get; set; }

        /// <summary>
        /// Шаблон смса.
        /// </summary>
        [ProtoMember(8, IsRequired = false)]
        [DataMember(IsRequired = false)]
        public string SmsTemplate { get; set; }

        /// <summary>
        /// Тип Push-уведомления.
        /// </summary>
        [ProtoMember(9, IsRequired = false)]
        [DataMember(IsRequired = false)]
        public jalneLio.Common.Enums.WalletNotificationType WalletNotificationType { get; set; }

        /// <summary>
        /// Id вебхука, для отправки.
        /// </summary>
        [ProtoMember(10, IsRequired = false)]
        [DataMember(IsRequired = false)]
        public System.Guid? WebHookSubscriptionId { get; set; }

        /// <summary>
        /// Шаблон для вебхука.
        /// </summary>
        [ProtoMember(11, IsRequired = false)]
        [DataMember(IsRequired = false)]
        public string WebHookTemplate { get; set; }

        /// <summary>
        /// Дата начала рассылки.
        /// </summary>
        [ProtoMember(12, IsRequired = true)]
        [DataMember(IsRequired = true)]
        public System.DateTime StartDate { get; set; }

        /// <summary>
        /// Рассылка без привязки гостей.
        /// </summary>
        [ProtoMember(13, IsRequired = false)]
        [DataMember(IsRequired = false)]
        public bool IsAnyGuestsBinded { get; set; }

        /// <summary>
        /// Дата окончания рассылки (может быть null).
        /// </summary>
        [ProtoMember(14, IsRequired = false)]
        [DataMember(IsRequired = false)]
        public System.DateTime? EndDate { get; set; }

        /// <summary>
        /// Флаг, указываюший, активна ли рассылка.
        /// </summary>
        [ProtoMember(15, IsRequired = true)]
        [DataMember(IsRequired = true)]
        public bool IsActive { get; set; }

        /// <summary>
        /// Создатель рассылки.
        /// </summary>
        [ProtoMember(16, IsRequired = false)]
        [DataMember(IsRequired = false)]
        public string Creator { get; set; }

        /// <summary>
        /// Количество отправленных Push-уведомлений.
        /// </summary>
        [ProtoMember(17, IsRequired = false)]
        [DataMember(IsRequired = false)]
        public int WalletPushCount { get; set; }

        /// <summary>
        /// Количество отправленных Sms-сообщений.
        /// </summary>
        [ProtoMember(18, IsRequired = false)]
        [DataMember(IsRequired = false)]
        public int SmsCount { get; set; }

        /// <summary>
        /// Количество отправленных WebHook-сообщений.
        /// </summary>
        [ProtoMember(19, IsRequired = false)]
        [DataMember(IsRequired = false)]
        public int WebHookCount { get; set; }

        /// <summary>
        /// Количество отправленных Email-сообщений.
        /// </summary>
        [ProtoMember(20, IsRequired = false)]
        [DataMember(IsRequired = false)]
        public int EmailsCount { get; set; }

        /// <summary>
        /// Дата создания рассылки.
        /// </summary>
        [ProtoMember(21, IsRequired = false)]
        [DataMember(IsRequired = false)]
        public System.DateTime WhenCreated { get; set; }

        /// <summary>
        /// Время последней отправки Email-сообщений.
        /// </summary>
        [ProtoMember(22, IsRequired = false)]
        [DataMember(IsRequired = false)]
        public System.DateTime? LastEmailDate { get; set; }

        /// <summary>
        /// Время последней отправки Sms-сообщений.
        /// </summary>
        [ProtoMember(23, IsRequired = false)]
        [DataMember(IsRequired = false)]
        public System.DateTime? LastSmsDate { get; set; }

        /// <summary>
        /// Время последней отправки Push-уведомлений.
        /// </summary>
        [ProtoMember(24, IsRequired = false)]
        [DataMember(IsRequired = false)]
        public System.DateTime? LastPushDate { get; set; }

        /// <summary>
        /// Количество подписчиков.
        /// </summary>
        [ProtoMember(25, IsRequired = false)]
        [DataMember(IsRequired = false)]
        public int SubscribersCount { get; set; }

        /// <summary>
        /// Доступна ли рассылка только для чтения.
        /// </summary>
        [ProtoMember(26, IsRequired = true)]
        [DataMember(IsRequired = true)]
        public bool IsReadOnly { get; set; }

        /// <summary>
        /// Способ повтора рассылки (null - отправка однократно).
        /// </summary>
        [ProtoMember(27, IsRequired = false)]
        [DataMember(IsRequired = false)]
        public jalneLio.Common.Enums.RepeatType? RepeatType { get; set; }

        /// <summary>
        /// Номер дня в месяце для повторения рассылки.
        /// </summary>
        [ProtoMember(28, IsRequired = false)]
        [DataMember(IsRequired = false)]
        public int? DayOfMonth { get; set; }

        /// <summary>
        /// День недели для повтора рассылки.
        /// </summary>
        [ProtoMember(29, IsRequired = false)]
        [DataMember(IsRequired = false)]
        public jalneLio.Common.Enums.DaysOfWeek? DaysOfWeek { get; set; }

        /// <summary>
        /// День для повтора рассылки (ежегодно).
        /// </summary>
        [ProtoMember(30, IsRequired = false)]
        [DataMember(IsRequired = false)]
        public int? DayAnnually { get; set; }

        /// <summary>
        /// Месяц для повтора рассылки (ежегодно).
        /// </summary>
        [ProtoMember(31, IsRequired = false)]
        [DataMember(IsRequired = false)]
        public int? MonthAnnually { get; set; }

        /// <summary>
        /// Время отправки сообщения подписчикам.
        /// </summary>
        [ProtoMember(32, IsRequired = false)]
        [DataMember(IsRequired = false)]
        public System.TimeSpan? SendingTime { get; set; }

        /// <summary>
        /// Период, за который не будет повторного сообщения.
        /// </summary>
        [ProtoMember(33, IsRequired = false)]
        [DataMember(IsRequired = false)]
        public int? PreventDuplicatesDaysCount { get; set; }

        /// <summary>
        /// Сообщение рассылки актуально.
        /// </summary>
        [ProtoMember(34, IsRequired = false)]
        [DataMember(IsRequired = false)]
        public int? RelevantForHours { get; set; }

        /// <summary>
        /// Отклонение для рассылки на ДР.
        /// </summary>
        [ProtoMember(35, IsRequired = false)]
        [DataMember(IsRequired = false)]
        public int? BirthdayShift { get; set; }

        /// <summary>
        /// Тип выбора группы гостей для рассылки.
        /// </summary>
        [ProtoMember(36, IsRequired = false)]
        [DataMember(IsRequired = false)]
        public jalneLio.Common.Enums.GuestCategoriesSelectType? GuestCategoriesSelectType { get; set; }

        /// <summary>
        /// Гости без категорий.
        /// </summary>
        [ProtoMember(37, IsRequired = false)]
        [DataMember(IsRequired = false)]
        public bool? ForGuestsWithoutCategories { get; set; }

        /// <summary>
        /// Группы гостей из которого выбирается гости.
        /// </summary>
        [ProtoMember(38, IsRequired = false)]
        [DataMember(IsRequired = false)]
        public System.Collections.Generic.IList<System.Guid> SelectedGuestCategoryIds { get { return selectedGuestCategoryIds; } set { selectedGuestCategoryIds = value; } }

        /// <summary>
        /// Starts as an empty list, so a new campaign has no selected categories rather than null.
        /// The setter still accepts null.
        /// </summary>
        private System.Collections.Generic.IList<System.Guid> selectedGuestCategoryIds = new System.Collections.Generic.List<System.Guid>();

        /// <summary>
        /// От какого количества часов назад гости отсчитываются.
        /// </summary>
        [ProtoMember(39, IsRequired = false)]
        [DataMember(IsRequired = false)]
        public int? LastVisitShiftFrom { get; set; }

        /// <summary>
        /// До какого количества часов назад гости отсчитываются.
        /// </summary>
        [ProtoMember(40, IsRequired = false)]
        [DataMember(IsRequired = false)]
        public int? LastVisitShiftTo { get; set; }

        /// <summary>
        /// Consent type needed for guests to receive this campaign. It is optional in the contract,
        /// so an omitted value reads back as the enum default.
        /// </summary>
        [ProtoMember(41, IsRequired = false)]
        [DataMember(IsRequired = false)]
        public SubscriptionConsentType SubscriptionConsentType { get; set; }
    }
}
