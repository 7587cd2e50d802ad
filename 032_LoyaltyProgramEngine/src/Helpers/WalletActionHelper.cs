using System;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Action;
using LoyaltyProgramEngine.Operations;
using jalneLio.Common.Enums;

namespace LoyaltyProgramEngine.Helpers
{
	/// <summary>
	/// Counts wallet refills made through orders.
	/// </summary>
	internal static class WalletActionHelper
	{
		/// <summary>
		/// Получить количество покупок/пополнение на заказе, связанных с пользовательским кошельком
		/// </summary>
		/// <param name="context">Контекст выполнения скрипта</param>
		/// <param name="userWalletId">Id кошелька</param>
		/// <returns>Количество допокупок/пополнений для кошелька</returns>
		public static decimal GetSupplementsDone(
			this IOrderActionContext context,
			Guid userWalletId)
		{
			// Refills not yet sent are added to the stored daily refill count, so pending refills
			// on this order count too.
			var notSendSupplementDone = context.GetNotSentRefillCount(userWalletId);
			return notSendSupplementDone
				+ context.GetDecimalCounterValue(
					CounterParentEntityType.UserWallet,
					userWalletId,
					CounterMetric.RefillWalletCount,
					CounterPeriod.Day);
		}
	}
}
