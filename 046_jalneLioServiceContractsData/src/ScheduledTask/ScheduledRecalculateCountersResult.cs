using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.ScheduledTask
{
    /// <summary>
    /// Результат задачи "Пересчитать счетчики"
    /// </summary>
    [DataContract]
    public class ScheduledRecalculateCountersResult
    {
        /// <summary>
        /// Дата, на которую необходимо пересчитать счетчики
        /// </summary>
        [DataMember(IsRequired = true)]
        public DateTime? Date { get; set; }

        /// <summary>
        /// Число обработанных счетчиков
        /// </summary>
        [DataMember(IsRequired = true)]
        public int Processed { get; set; }
    }
}
