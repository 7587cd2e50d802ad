using System;

namespace LoyaltyProgramEngine.Actions
{
    /// <summary>
    /// Настройки скидки по номеру чека
    /// </summary>
    [Serializable]
    public sealed class DiscountByCodeActionSettings : IActionConditionSettings
    {
		public DiscountByCodeActionSettings()
		{
			
		}

		/// <summary>
		/// Stores the code unchanged; an empty or null value is accepted.
		/// </summary>
		public DiscountByCodeActionSettings(string discountCode)
		{
			DiscountCode = discountCode;
		}

		/// <summary>
		/// Скидка по номеру чека.
		/// </summary>
		public string DiscountCode { get; set; }

		#region Overrides of Object
		/// <summary>
		/// Returns a <see cref="System.String"/> that represents the current <see cref="System.Object"/>.
		/// </summary>
		/// <returns>
		/// A <see cref="System.String"/> that represents the current <see cref="System.Object"/>.
		/// </returns>
		public override string ToString()
		{
			// With a null code this yields "DiscountCode=".
			return "DiscountCode=" + DiscountCode;
		}
		#endregion

	}
}
