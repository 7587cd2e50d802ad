using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.ScheduledTask
{
    /// <summary>
    /// Результат смены режима категорий гостей у конкретной сети
    /// </summary>
    [DataContract]
    public class GuestCategoryChangeModeExecResult
    {
        /// <summary>
        /// Дата создания последнего обработанного объекта
        /// </summary>
        [DataMember(Name = "processedCreationDate")]
        public DateTime ProcessedCreationDate { get; set; }

        /// <summary>
        /// Идентификатор специфической записи доступа, по которой были выбраны обработанные объекты
        /// </summary>
        [DataMember(Name = "processedSpecificLoginInfoId")]
        public Guid ProcessedSpecificLoginInfoId { get; set; }
    }
}
