using System;

namespace Quarimex.Pos.Domain.BO
{
    /// <summary>
    /// Маска дней недели. Смотри также DayOfWeekExtenders
    /// </summary>
    [Flags]
    public enum Weekdays
    {
        /// <summary>
        /// Нет
        /// </summary>
        None = 0,
        /// <summary>
        /// Понедельник
        /// </summary>
        Monday = 1,
        /// <summary>
        /// Вторник
        /// </summary>
        Tuesday = 2,
        /// <summary>
        /// Среда
        /// </summary>
        Wednesday = 4,
        /// <summary>
        /// Четверг
        /// </summary>
        Thursday = 8,
        /// <summary>
        /// Пятница
        /// </summary>
        Friday = 16,
        /// <summary>
        /// Суббота
        /// </summary>
        Saturday = 32,
        /// <summary>
        /// Воскресенье
        /// </summary>
        Sunday = 64
    }
}
