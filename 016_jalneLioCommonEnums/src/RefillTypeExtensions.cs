// ReSharper disable once CheckNamespace
namespace jalneLio.Common.Enums
{
    public static class RefillTypeExtensions
    {
        /// <summary>
        /// A switch gives the name of each of the four listed refill types; a value with no case
        /// falls back to Enum.ToString, which gives the digits when no member matches.
        /// </summary>
        public static string ToName(this RefillType refillType)
        {
            switch (refillType)
            {
                case RefillType.Unspecified:
                    return "Unspecified";
                case RefillType.FullSum:
                    return "FullSum";
                case RefillType.PaidSum:
                    return "PaidSum";
                case RefillType.DontRefillWithPayment:
                    return "DontRefillWithPayment";
                default:
                    return refillType.ToString();
            }
        }
    }
}
