using System;
using System.Collections.Generic;
using System.Linq;
using Brarovo.Framework.Common.Currency;

namespace evreRia.LoyaltyProgramEngine.Orders
{

    /// <summary>
    /// Класс-хелпер для расчета распределения скидок/наценок.
    /// </summary>
    public static class DiscountDistributionHelper
    {

        /// <summary>
        /// Создание распределения скидки/наценки по позициям пропорционально сумме каждой позиции
        /// </summary>
        /// <param name="orderEntriesWithSum">Массив соотношений номенклатуры и сумм по позициям</param>
        /// <param name="totalDiscountSum">Общая сумма скидки/наценки</param>
        /// <returns>Возвращает массив соотношений номенклатуры и сумм скидок/наценкок по позициям</returns>
        public static Dictionary<Guid, decimal> UniformDistributionOfDiscount(
            Dictionary<Guid, decimal> orderEntriesWithSum,
            decimal totalDiscountSum,
            decimal minDenomination, 
            int decimalPartLength)
        {
            // The rounder is created once per call and used for every line, so each RoundNext can
            // depend on the values rounded before it.
            var priceRounder = new PriceRounder(minDenomination, decimalPartLength, 0.00m);
            var sumSumDiscountedForEntries = orderEntriesWithSum.Sum(i => i.Value);

            //Если у нас суммы по всем позициям = 0 (например, странным образом обработались 
            //позиции с модификаторами) и сумма скидки/наценки меньше 0
            if (sumSumDiscountedForEntries == 0.00m && totalDiscountSum < 0)
            {
                //Общую сумму скидки/наценки распределим поровну по позициям в заказе.
                return orderEntriesWithSum.ToDictionary(
                    oi => oi.Key,
                    _ => priceRounder.RoundNext(totalDiscountSum / orderEntriesWithSum.Count));
            }

            // The ratio is taken as an absolute value. The sign is put back per line, so a
            // surcharge and a discount scale the same way; for example, a total of 10 over lines
            // summing to 200 gives 0.05.
            var percentage = sumSumDiscountedForEntries == 0.00m
                ? 0.00m
                : Math.Abs(totalDiscountSum / sumSumDiscountedForEntries);

            // This holds the part of the total not yet assigned. A line can never receive more
            // than this amount in absolute value.
            var totalInRub = totalDiscountSum;

            var result = new Dictionary<Guid, decimal>();
            bool isPositiveSum = totalDiscountSum > 0;
            foreach (var idEntryWithSum in orderEntriesWithSum)
            {
                // A positive total gives nothing to a zero-sum line. A zero-sum line with a
                // negative total still goes through the loop and gets the rounded product, which
                // is zero.
                if (idEntryWithSum.Value == 0.00m && isPositiveSum)
                {
                    result[idEntryWithSum.Key] = 0;
                    continue;
                }

                var discountDistributionInEntry = priceRounder.RoundNext(idEntryWithSum.Value * percentage);
                // This cap stops the lines that come first from taking more than the total once
                // rounding has built up.
                discountDistributionInEntry = Math.Min(discountDistributionInEntry, Math.Abs(totalInRub));

                if (!isPositiveSum)
                {
                    discountDistributionInEntry = -discountDistributionInEntry;
                }

                // В случае, если применяется скидка, сумма распределения не может быть больше суммы позиции
                if (discountDistributionInEntry > 0 && discountDistributionInEntry > idEntryWithSum.Value)
                {
                    discountDistributionInEntry = idEntryWithSum.Value;
                }

                // This subtracts the signed value. For a negative total, the remainder goes up
                // toward zero as lines are assigned.
                totalInRub -= discountDistributionInEntry;
                result[idEntryWithSum.Key] = discountDistributionInEntry;
            }

            return result;
        }
    }
}
