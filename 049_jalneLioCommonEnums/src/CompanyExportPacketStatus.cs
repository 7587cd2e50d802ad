using System;
using System.Runtime.Serialization;

namespace jalneLio.Common.Enums
{
    /// <summary>
    /// Состояние пакета синхронизации организации.
    /// </summary>
    [Serializable]
    [DataContract]
    public enum CompanyExportPacketStatus
    {
        /// <summary>
        /// Отправлен.
        /// </summary>
        [EnumMember]
        Sent = 0,

        /// <summary>
        /// Не получен на принимающей стороне.
        /// </summary>
        [EnumMember]
        NotReceived = 1,

        /// <summary>
        /// Получен.
        /// </summary>
        [EnumMember]
        Received = 2,

        /// <summary>
        /// Ошибка отправки.
        /// </summary>
        [EnumMember]
        SendFailed = 3,

        /// <summary>
        /// Импортирован.
        /// </summary>
        [EnumMember]
        Imported = 4,

        /// <summary>
        /// Ошибка импорта.
        /// </summary>
        [EnumMember]
        ImportFailed = 5,

        /// <summary>
        /// Запрошен статус импорта данных.
        /// </summary>
        [EnumMember]
        StatusRequested = 6,

        /// <summary>
        /// Завершающий пакет подтвержден.
        /// </summary>
        [EnumMember]
        FinalizationConfirmed = 7,
    }
}
