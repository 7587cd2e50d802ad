namespace Brarovo.Framework.Common
{
    /// <summary>
    /// Arithmetic helpers for money amounts.
    /// </summary>
    public static class MoneyUtils
    {
        /// <summary>
        /// Same value with the smallest scale: 0.050 becomes 0.05, 1.00 becomes 1.
        /// </summary>
        public static decimal RemoveTrailingZeros(decimal value)
        {
            return value / 1.000000000000000000000000000000000m;
        }
    }
}
