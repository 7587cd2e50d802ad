using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.BonusFactor
{
    /// <summary>
    /// Weekly bonus window: a time range within the day plus one flag per weekday. With all seven
    /// flags false the schedule covers no day. TimeFrom and TimeTo are not checked against each
    /// other here. TimeSpan is written as xs:duration, so 9:30 goes out as PT9H30M.
    /// </summary>
    [DataContract]
    public sealed class BonusFactorScheduleInfo
    {
        /// <summary>
        /// Возвращает Id расписания
        /// </summary>
        [DataMember(IsRequired = true)]
        public Guid Id { get; set; }

        /// <summary>
        /// Возвращает время начала бонусации
        /// </summary>
        [DataMember(IsRequired = true)]
        public TimeSpan TimeFrom { get; set; }

        /// <summary>
        /// Возвращает время конца бонусации
        /// </summary>
        [DataMember(IsRequired = true)]
        public TimeSpan TimeTo { get; set; }

        /// <summary>
        /// Действует ли расписание по понедельникам
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool Monday { get; set; }

        /// <summary>
        /// Действует ли расписание по вторникам
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool Tuesday { get; set; }

        /// <summary>
        /// Действует ли расписание по средам
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool Wednesday { get; set; }

        /// <summary>
        /// Действует ли расписание по четвергам
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool Thursday { get; set; }

        /// <summary>
        /// Действует ли расписание по пятницам
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool Friday { get; set; }

        /// <summary>
        /// Действует ли расписание по субботам
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool Saturday { get; set; }

        /// <summary>
        /// Действует ли расписание по воскресеньям
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool Sunday { get; set; }
    }
}
