/*
 * Pairs one order unit with how many identical copies of it the order holds; Quantity can be
 * changed after construction.
 */
namespace LoyaltyProgramEngine.Actions.OrderUnit
{
    public class CountedOrderUnit
    {
        public CountedOrderUnit(
            IOrderUnit orderUnit, 
            int quantity)
        {
            OrderUnit = orderUnit;
            Quantity = quantity;
        }

        public IOrderUnit OrderUnit { get; }
        public int Quantity { get; set; }
    }
}
