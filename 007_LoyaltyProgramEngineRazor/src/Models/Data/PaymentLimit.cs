using System;
using JetBrains.Annotations;
using Newtonsoft.Json;

namespace LoyaltyProgramEngine.Razor.Models.Data
{
    /// <summary>
    /// Текущий лимит оплаты с одного счета.
    /// </summary>
    [PublicAPI]
    public sealed class PaymentLimit
    {
        private int? count;

        /// <summary>
        /// Ограничение в штуках или в денежном выражении?
        /// </summary>
        [PublicAPI]
        public bool IsInteger { get; private set; }

        /// <summary>
        /// Не null, если есть ограничение по количеству и IsInteger в значении true.
        /// Количество, которое можно списать с счета.
        /// </summary>
        [PublicAPI]
        public int? Count
        {
            get => count;
            // The setter accepts a value only for integer limits and throws otherwise.
            private set
            {
                if (!IsInteger)
                {
                    throw new InvalidOperationException();
                }
                count = value;
            }
        }

        /// <summary>
        /// Сумма, которую можно выплатить баллами в виде денег.
        /// </summary>
        [PublicAPI]
        public decimal Sum { get; private set; }

        /// <summary>
        /// Конструктор ограничения.
        /// </summary>
        [JsonConstructor]
        public PaymentLimit(int? count, bool isInteger, decimal sum)
        {
            // The field is written directly, bypassing the Count setter check, so a JSON limit
            // with isInteger false can still carry a count.
            this.count = count;
            IsInteger = isInteger;
            Sum = sum;
        }

        /// <summary>
        /// Конструктор ограничения.
        /// </summary>
        /// <param name="paymentLimit">Ограничение.</param>
        public PaymentLimit([NotNull] LoyaltyProgramEngine.PaymentLimit paymentLimit)
        {
            if (paymentLimit == null) throw new ArgumentNullException(nameof(paymentLimit));

            // IsInteger must be assigned before Count, because the Count setter throws while
            // IsInteger is false.
            IsInteger = paymentLimit.IsInteger;
            // For money limits Count is never set and stays null.
            if (IsInteger)
            {
                Count = paymentLimit.Count;
            }
            Sum = paymentLimit.Sum;
        }
    }
}
