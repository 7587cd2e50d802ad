using System.Runtime.Serialization;

namespace jalneLio.Common.Enums
{
    /// <summary>
    /// Состояние синхронизации организации.
    /// </summary>
    [DataContract]
    public enum CompanyExportStatus
    {
        /// <summary>
        /// Экспорт начат.
        /// </summary>
        [EnumMember]
        New = 0,

        /// <summary>
        /// Первоначальные данные отправлены.
        /// </summary>
        [EnumMember]
        InitialDataSent = 1,

        /// <summary>
        /// Данные отправляются.
        /// </summary>
        [EnumMember]
        Exporting = 2,

        /// <summary>
        /// Все данные отправлены.
        /// </summary>
        [EnumMember]
        AllDataSent = 3,

        /// <summary>
        /// Завершающий пакет отправлен.
        /// </summary>
        [EnumMember]
        Finalization = 4,

        /// <summary>
        /// Завершающий пакет подтвержден.
        /// </summary>
        [EnumMember]
        FinalizationConfirmed = 5,

        /// <summary>
        /// Экспорт выполнен.
        /// </summary>
        [EnumMember]
        Completed = 6,

        /// <summary>
        /// Экспорт завершился с ошибкой.
        /// </summary>
        [EnumMember]
        Failed = 7,

        /// <summary>
        /// Экспорт отменен пользователем.
        /// </summary>
        [EnumMember]
        ManuallyCancelled = 8,

        /// <summary>
        /// Экспорт прерван, так как был запущен другой экспорт.
        /// </summary>
        [EnumMember]
        Aborted = 9,

        /// <summary>
        /// Первоначальные данные не импортированы из-за ошибки импорта.
        /// </summary>
        [EnumMember]
        InitialDataImportFailed = 10,

        /// <summary>
        /// Экспорт не завершен на этапе завершения из-за ошибки.
        /// </summary>
        [EnumMember]
        FailedOnFinalization = 11,

        /// <summary>
        /// Values follow the numbered stages above; numbers are part of the data contract, so
        /// existing members must keep their values and new ones take unused numbers.
        /// </summary>
        [EnumMember]
        Paused = 12,

        /// <summary>
        /// Reserved appears in both this enum and CompanyImportStatus, but with different numbers
        /// (13 here, 2 there).
        /// </summary>
        [EnumMember]
        Reserved = 13,
    }
}
