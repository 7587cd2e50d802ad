using System.Collections.Generic;
using System.Linq;
using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine.Operations
{
    /// <summary>
    /// Расширения для коллекций операций с произвольными суммами скидок
    /// </summary>
    public static class DiscountOperationExtensions
    {
        /// <summary>
        /// Рассчитать сумму всех скидок в операций с произвольными суммами скидок
        /// </summary>
        /// <param name="source">Перечисляемая коллекция операций с произвольными суммами скидок</param>
        /// <returns>Сумма всех скидок</returns>
        public static decimal DiscountSum(this IEnumerable<IDiscountOperation> source)
        {
            // An empty sequence gives 0. The sequence is enumerated once. Decimal addition throws
            // OverflowException if the total exceeds the decimal range.
            return source.Sum(op => op.DiscountSum);
        }
    }
}
