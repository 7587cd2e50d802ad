/*
 * Settings for corporate-nutrition balance auto-recharge: the amount, whether to zero the balance
 * first, the recharge hour, an optional retry period and UI hour offset, and notification and
 * webhook settings. Only the full constructor checks the sum; the parameterless constructor and
 * the setters accept any value.
 */
using Newtonsoft.Json;
using jalneLio.Common.Exceptions;
using LoyaltyProgramEngine.Properties;

namespace LoyaltyProgramEngine.Actions
{
	public class CorporateNutritionAutorechargeBalanceSettings : IActionConditionSettings, ISendNotificationSettings
	{
		public CorporateNutritionAutorechargeBalanceSettings()
		{ }
		
		public CorporateNutritionAutorechargeBalanceSettings(decimal? sum, bool isNullifyBalanceBeforeAutorecharge, int hourOfRecharge, int? retryPeriod, int? uiOffsetHours, SendNotificationsSettings notifications = null, SendWebHookSettings webHook = null)
		{
			// A null, zero or negative sum throws a BusinessProcessException with the localized
			// resource message, and then no property is assigned.
			if (sum == null || sum <= 0)
			{
				throw new BusinessProcessException("Auto-recharge balance setting sum must be greater than 0.", Resources.AutorechargeBalanceSettingSumMustBeGreaterThanZero);
			}

			IsNullifyBalanceBeforeAutorecharge = isNullifyBalanceBeforeAutorecharge;
			Sum = sum;
			HourOfRecharge = hourOfRecharge;
			RetryPeriod = retryPeriod;
			UiOffsetHours = uiOffsetHours;
			Notifications = notifications;
			Push = webHook;
		}
		
		public bool IsNullifyBalanceBeforeAutorecharge { get; set; }

		public decimal? Sum { get; set; }

		public int HourOfRecharge { get; set; }

		public int? RetryPeriod { get; set; }

		public int? UiOffsetHours { get; set; }
		
		public SendNotificationsSettings Notifications { get; set; }
		
		[JsonProperty("Push")]
		public SendWebHookSettings Push { get; set; }
	}
}
