/*
 * General payment settings: day, week and month spending limits, the minus-balance permission,
 * item masks, what to pay, cheque and notification texts, and a percent limit. The constructor
 * fills in the default cheque and notification texts and gives the webhook the same text as the
 * notification. AppendToStringBuilder writes the short form used in the payment log line.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using System;
using System.Globalization;
using System.Text;
using jalneLio.Common;
using LoyaltyProgramEngine.Properties;

namespace LoyaltyProgramEngine.Actions
{
	public sealed class PaymentActionSettings : IPaymentActionSettings, IAppendableToStringBuilder
	{
		public int ExchangeRate { get; set; } = 1;

		public PaymentActionSettings()
		{
			MaskItems = new List<WildcardItem>();
			ChequeText = Resources.PaymentActionDefaultCheque;

			Notifications = new SendNotificationsSettings(null, Resources.PaymentActionDefaultNotification);
			Push = new SendWebHookSettings(null, Notifications.Text);
		}

		[Obsolete("Left for compatibility with old POS-servers. Now actions use marketing campaign's wallet (through CorporateNutritionOrganization).")]
		public Guid? WalletId { get; set; }

		public decimal? DayLimit { get; set; }
		public decimal? WeekLimit { get; set; }
		public decimal? MonthLimit { get; set; }
		public bool AllowMinusBalance { get; set; }
		public bool NeedVerifyGuest { get; set; }
		public List<WildcardItem> MaskItems { get; set; }
		public WhatToPay WhatToPay { get; set; }
		public string ChequeText { get; set; }

		[Obsolete]
		[JsonProperty("Sms")]
		public SendNotificationsSettings Sms { get; set; }

		private SendNotificationsSettings notifications;

		[JsonProperty("Notifications")]
		public SendNotificationsSettings Notifications
		{
			// The constructor sets a notifications value, so the obsolete Sms value is used only
			// after Notifications has been set to null.
			get { return notifications ?? Sms; }
			set { notifications = value; }
		}

		[JsonProperty("Push")]
		public SendWebHookSettings Push { get; set; }

		public decimal? PaymentLimitPercent { get; set; }
		public decimal ChequeSumOnFullPayment { get; set; }

		public override string ToString() => AppendToStringBuilder(new StringBuilder()).ToString();

		/// <summary>
		/// Null limits print as "null" and decimals follow the current culture; with DayLimit 100
		/// and no other limits, the output starts Limit(D/W/M)=100/null/null, AllowMinus=False.
		/// </summary>
		public StringBuilder AppendToStringBuilder(StringBuilder sb) => sb
			.Append("Limit(D/W/M)=", DayLimit?.ToString(CultureInfo.CurrentCulture) ?? "null")
			.Append("/", WeekLimit?.ToString(CultureInfo.CurrentCulture) ?? "null")
			.Append("/", MonthLimit?.ToString(CultureInfo.CurrentCulture) ?? "null")
			.Append(", AllowMinus=", AllowMinusBalance.ToString())
			.Append(", WhatToPay=", WhatToPay.ToName())
			.Append(", NeedVerifyGuest=", NeedVerifyGuest.ToString())
			.Append(", ExchangeRate=", ExchangeRate.ToString());
	}
}
