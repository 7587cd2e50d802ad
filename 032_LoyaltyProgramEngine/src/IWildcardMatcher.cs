/*
 * Tests order items against a wildcard mask, with overloads for OrderItem and LoyaltyOrderItem and
 * a separate MatchProductItem check.
 */
using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine
{
    public interface IWildcardMatcher
    {
        bool Match(OrderItem item);
        bool Match(LoyaltyOrderItem item);
        bool MatchProductItem(LoyaltyOrderItem item);
    }
}
