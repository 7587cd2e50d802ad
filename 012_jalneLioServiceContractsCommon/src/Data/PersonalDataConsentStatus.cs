namespace jalneLio.Service.Contracts.Common.Data
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Статус выдачи разрешения на хранение и обработку перональных данных.
    /// </summary>
    [DataContract]
    public enum PersonalDataConsentStatus
    {
        /// <summary>
        /// Статус неизвестен. Например клиента перенесли из другой системы в которой проверка персональных данных отсутствовала.
        /// </summary>
        [EnumMember]
        Unknown = 0,

        /// <summary>
        /// Предоставлено.
        /// </summary>
        [EnumMember]
        Given = 1,

        /// <summary>
        /// Отозвано.
        /// </summary>
        [EnumMember]
        Revoked = 2
    }
}
