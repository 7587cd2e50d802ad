using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.BonusFactor
{
    /// <summary>
    /// Информация об интервале, в которое действует коэффициент
    /// </summary>
    [DataContract]
    public sealed class BonusFactorScheduleInfo
    {
        /// <summary>
        /// Идентификатор интервала
        /// </summary>
        [DataMember(IsRequired = true)]
        public Guid Id { get; set; }

        /// <summary>
        /// Время начала действия начислений
        /// </summary>
        [DataMember(IsRequired = true)]
        public TimeSpan TimeFrom { get; set; }

        /// <summary>
        /// Время окончания действия начислений
        /// </summary>
        [DataMember(IsRequired = true)]
        public TimeSpan TimeTo { get; set; }

        /// <summary>
        /// Действует ли понедельник
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool Monday { get; set; }

        /// <summary>
        /// Действует ли вторник
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool Tuesday { get; set; }

        /// <summary>
        /// Действует ли среда
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool Wednesday { get; set; }

        /// <summary>
        /// Действует ли четверг
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool Thursday { get; set; }

        /// <summary>
        /// Действует ли пятница
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool Friday { get; set; }

        /// <summary>
        /// Действует ли суббота
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool Saturday { get; set; }

        /// <summary>
        /// Действует ли воскресенье
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool Sunday { get; set; }
    }
}
