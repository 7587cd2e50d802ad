/*
 * Resolves the organization's currency by looking up its stored ISO name through the currency
 * helper.
 */
using Quarimex.Pos.Domain.BO;
using Brarovo.Framework.Common.Currency;

namespace Quarimex.Pos.Host.Extensions
{
	public static class OrganizationSettingsExtensions
	{
		public static ICurrency GetCurrency(this OrganizationSettings organizationSettings)
		{
			return JalneLioCurrencyHelper.GetCurrencyByIsoName(organizationSettings.CurrencyIsoName);
		}
	}
}
