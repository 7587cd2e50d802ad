using System;

namespace LoyaltyProgramEngine.Actions
{
	/// <summary>
	/// Настройки процентной скидки на заказ
	/// </summary>
	[Serializable]
	public sealed class OrderPercentDiscountActionSettings : IActionConditionSettings
	{
		/// <summary>
		/// Процент скидки
		/// </summary>
		public decimal DiscountPercent { get; set; }

		/// <summary>
		/// Скидка распространяется только на скидочные блюда
		/// </summary>
		public bool AppliedToDiscountedItems { get; set; }
	}
}
