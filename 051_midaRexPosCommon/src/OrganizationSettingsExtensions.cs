/*
 * Resolves the organization's currency object from its stored ISO currency name through the shared
 * currency helper.
 */
using Quarimex.Pos.Domain.BO;
using Brarovo.Framework.Common.Currency;

namespace midaRex.Pos.Common
{
    public static class OrganizationSettingsExtensions
    {
        public static ICurrency GetCurrency(this OrganizationSettings organizationSettings)
        {
            return JalneLioCurrencyHelper.GetCurrencyByIsoName(organizationSettings.CurrencyIsoName);
        }
    }
}
