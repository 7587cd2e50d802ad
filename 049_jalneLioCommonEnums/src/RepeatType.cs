using System.Runtime.Serialization;

namespace jalneLio.Common.Enums
{
    /// <summary>
    /// Тип повтора для расписаний.
    /// </summary>
    [DataContract]
    public enum RepeatType
    {
        /// <summary>
        /// Ежедневный повтор.
        /// </summary>
        [EnumMember]
        Daily = 1,

        /// <summary>
        /// Еженедельный повтор.
        /// </summary>
        [EnumMember]
        Weekly = 2,

        /// <summary>
        /// Ежемесячный повтор.
        /// </summary>
        [EnumMember]
        Monthly = 3,

        /// <summary>
        /// Ежегодный повтор.
        /// </summary>
        [EnumMember]
        Annually = 4,
    }
}
