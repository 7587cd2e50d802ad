/*
 * Loyalty program kinds, numbered from Money as 0 to Certificate as 4.
 */
namespace Quarimex.Pos.Domain.BO
{
    public enum ProgramType
    {
        Money = 0,
        Bonus,
        Product,
        Discount,
        Certificate
    }
}
