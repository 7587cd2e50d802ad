namespace jalneLio.Common.Generators
{
    /// <summary>
    /// Values are implicit, so DigitsOnly is 0 and is the default value.
    /// </summary>
    public enum CouponSymbolsType 
    {
        DigitsOnly,
        LettersOnly,
        DigitsAndLetters,

        // Name used by jalneLio.Domain: uppercase letters only.
        AllUppercase = LettersOnly
    }
}
