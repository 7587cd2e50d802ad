using System;

namespace Brarovo.Framework.Common.Currency
{
    /// <summary>
    /// Rounds money to the organization's minimum denomination (or, without one, to its number of
    /// decimal places). RoundNext carries the rounding error of the values rounded before, so a
    /// sum split into several rounded parts still adds up: 10 split in three parts of 3.333...
    /// gives 3.33, 3.34, 3.33.
    /// </summary>
    public sealed class PriceRounder
    {
        private readonly decimal step;
        private readonly int decimalPartLength;

        public PriceRounder(decimal minimumDenomination, int decimalPartLength, decimal roundedAmount = 0m)
        {
            this.decimalPartLength = Math.Max(decimalPartLength, 0);
            step = minimumDenomination > 0
                ? minimumDenomination
                : 1m / (decimal)Math.Pow(10, this.decimalPartLength);
            RoundedAmount = roundedAmount;
        }

        /// <summary>
        /// What the values rounded so far lost (positive) or gained (negative) by rounding; the next
        /// RoundNext adds it back.
        /// </summary>
        public decimal RoundedAmount { get; private set; }

        public decimal RoundNext(decimal value)
        {
            var exact = value + RoundedAmount;
            var rounded = Round(exact, false);
            RoundedAmount = exact - rounded;
            return rounded;
        }

        /// <summary>
        /// Rounds one value on its own, leaving RoundedAmount as it is; roundDown never rounds up
        /// (e.g. a refill of bonuses is not made larger than it was computed).
        /// </summary>
        public decimal RoundSingle(decimal value, bool roundDown = false)
        {
            return Round(value, roundDown);
        }

        private decimal Round(decimal value, bool roundDown)
        {
            var units = value / step;
            units = roundDown ? Math.Floor(units) : Math.Round(units, MidpointRounding.AwayFromZero);
            return Math.Round(units * step, Math.Max(decimalPartLength, 0), MidpointRounding.AwayFromZero);
        }
    }
}
