using System;
using JetBrains.Annotations;

namespace LoyaltyProgramEngine.Razor.Models.Data
{
    /// <summary>
    /// Контейнер дня рождения.
    /// </summary>
    [PublicAPI]
    public struct DateTimeWrapper
    {
        private readonly DateTime dateTime;

        /// <summary>
        /// Значение завернутого DateTime.
        /// </summary>
        public readonly DateTime Value => dateTime;

        /// <summary>
        /// Задано ли значение.
        /// </summary>
        public bool HasValue { get; }

        /// <summary>
        /// Конструктор контейнера.
        /// </summary>
        /// <param name="value">Значение.</param>
        public DateTimeWrapper(DateTime? value)
        {
            // Every field is set to its default first, so when no value is given, Value is
            // default(DateTime) and HasValue is false.
            dateTime = default(DateTime);
            HasValue = false;
            if (value.HasValue)
            {
                dateTime = value.Value;
                HasValue = true;
            }
        }
    }
}
