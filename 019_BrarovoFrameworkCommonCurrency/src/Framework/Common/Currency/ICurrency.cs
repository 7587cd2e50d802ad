namespace Brarovo.Framework.Common.Currency
{
    /// <summary>
    /// A currency as money is shown and written in words: display names and switches, and the
    /// resource names of its word forms.
    /// </summary>
    public interface ICurrency
    {
        string IsoName { get; }
        string ShortName { get; }
        string ShortNameForGui { get; }
        string CentName { get; }
        bool ShowFractionalPart { get; }
        bool ShowCurrency { get; }
        bool ShowCurrencyAfterSum { get; }
        CurrencyHelper.CurrencyCasesInfo CasesInfo { get; }
        int FractionalDigits { get; }
        decimal MinimumDenomination { get; }
    }
}
