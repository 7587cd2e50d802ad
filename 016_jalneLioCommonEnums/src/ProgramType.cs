namespace jalneLio.Common.Enums
{
    public enum ProgramType
    {
        Money = 0,
        Bonus = 1,
        Product = 2,
        Discount = 3,
        Certificate = 4,

        // Loyalty program whose balance is kept in whole units.
        LoyaltyProgram = 5,
        Integer = LoyaltyProgram
    }
}
