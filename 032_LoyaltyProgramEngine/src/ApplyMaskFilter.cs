/*
 * Chooses which matching products a mask applies to. The values start at 1, so 0 is unnamed.
 */
namespace LoyaltyProgramEngine
{
    public enum ApplyMaskFilter
    {
        EveryProduct = 1,

        CheapestProduct,

        MostExpensiveProduct
    }
}
