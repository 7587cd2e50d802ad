using System;
using System.Runtime.Serialization;

namespace jalneLio.Common.Enums
{
    /// <summary>
    /// Тип запроса, связанного с синхронизаций организации.
    /// </summary>
    [Serializable]
    [DataContract]
    public enum CompanyExportRequestType
    {
        /// <summary>
        /// Данные, которые не являются ни первоначальными, ни завершающими.
        /// </summary>
        [EnumMember]
        GeneralExport = 0,

        /// <summary>
        /// Первоначальные данные.
        /// </summary>
        [EnumMember]
        InitialExport = 1,

        /// <summary>
        /// Запрос статуса импорта данных.
        /// </summary>
        [EnumMember]
        ImportStatusRequest = 2,

        /// <summary>
        /// Ответ на запрос статуса импорта данных.
        /// </summary>
        [EnumMember]
        DataImportResult = 3,

        /// <summary>
        /// Завершающий экспорт.
        /// </summary>
        [EnumMember]
        ExportFinalization = 4,
    }
}
