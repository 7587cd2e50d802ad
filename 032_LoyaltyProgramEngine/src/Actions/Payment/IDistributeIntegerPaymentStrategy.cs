/*
 * Strategy that works in integer amounts. It derives a payment limit for items from an integer
 * total, and converts a decimal pay sum back into an integer amount.
 */
using System.Collections.Generic;
using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine.Actions.Payment
{
    public interface IDistributeIntegerPaymentStrategy
    {
        PaymentLimit GetLimit(int totalAmount, ICollection<LoyaltyOrderItem> items);

        int GetAmountByPaySum(IEnumerable<LoyaltyOrderItem> items, decimal paySum);
    }
}
