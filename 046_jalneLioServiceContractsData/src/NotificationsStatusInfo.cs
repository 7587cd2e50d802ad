using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data
{
    /// <summary>
    /// Информация об оповещениях ЮЛ
    /// </summary>
    [DataContract]
    public class NotificationsStatusInfo
    {
        /// <summary>
        /// Статус блокировки sms оповещений
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool SmsNotificationsBlocked { get; set; }

        /// <summary>
        /// Статус блокировки push оповещений
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool PushNotificationsBlocked { get; set; }
    }
}
