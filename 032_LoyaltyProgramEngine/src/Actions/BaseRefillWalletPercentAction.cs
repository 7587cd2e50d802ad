/*
 * Base for percent wallet-refill actions; it gives subclasses the helper's default currency as a
 * shared field.
 */
using Brarovo.Framework.Common.Currency;

namespace LoyaltyProgramEngine.Actions
{
	public abstract class BaseRefillWalletPercentAction : BaseAction<RefillWalletPercentSettings>
	{
		protected readonly ICurrency Currency = JalneLioCurrencyHelper.DefaultCurrency;
	}
}
