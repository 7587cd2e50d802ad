using Brarovo.Framework.Common.Currency;

namespace LoyaltyProgramEngine.Context
{
    /// <summary>
    /// The organization as cheques and notifications show it: name and money format.
    /// </summary>
    public interface ILoyaltyOrganization
    {
        string Name { get; }

        ICurrency Currency { get; }

        int DecimalPartLength { get; }

        decimal MinimumDenomination { get; }
    }
}
