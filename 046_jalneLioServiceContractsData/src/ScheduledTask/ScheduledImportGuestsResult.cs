using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.ScheduledTask
{
    /// <summary>
    /// Результат задачи "Импорт гостей из CSV"
    /// </summary>
    [DataContract]
    public class ScheduledImportGuestsResult
    {
        /// <summary>
        /// Количество гостей, импортированных наборе данных
        /// </summary>
        [DataMember]
        public int Imported { get; set; }

        /// <summary>
        /// Количество гостей, которые уже существовали и не были импортированы
        /// </summary>
        [DataMember]
        public int Exists { get; set; }

        /// <summary>
        /// Кол-во гостей, которые не были импортированы по причине ошибки необрабатываемой валидации
        /// </summary>
        [DataMember]
        public int Failed { get; set; }

        /// <summary>
        /// Общее число обработанных гостей
        /// </summary>
        public int Processed
        {
            // Sum of all three counters, not stored and not serialized. For example 10 imported, 3
            // existing and 2 failed give 15.
            get
            {
                return Imported + Exists + Failed;
            }
        }
    }
}
