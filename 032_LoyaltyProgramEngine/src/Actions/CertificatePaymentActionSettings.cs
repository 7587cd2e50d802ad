/*
 * Certificate payment settings that keep the payment-settings interface but pin its limits. Day,
 * week and month limits always read null, minus balance always reads false and the exchange rate
 * always reads 1, and writes to these properties are ignored. The cheque text defaults to the
 * payment resource and the item mask list starts empty.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using System;
using LoyaltyProgramEngine.Properties;

namespace LoyaltyProgramEngine.Actions
{
	public sealed class CertificatePaymentActionSettings : IPaymentActionSettings
	{
		public CertificatePaymentActionSettings()
		{
			MaskItems = new List<WildcardItem>();
			ChequeText = Resources.PaymentActionDefaultCheque;
		}

		public decimal? DayLimit { get => null; set { } }
		public decimal? WeekLimit { get => null; set { } }
		public decimal? MonthLimit { get => null; set { } }
		public bool AllowMinusBalance { get => false; set { } }
		public List<WildcardItem> MaskItems { get; set; }
		public WhatToPay WhatToPay { get; set; }
		public string ChequeText { get; set; }
		public bool NeedVerifyGuest { get; set; }

		[Obsolete]
		[JsonProperty("Sms")]
		public SendNotificationsSettings Sms { get; set; }

		private SendNotificationsSettings notifications;

		[JsonProperty("Notifications")]
		public SendNotificationsSettings Notifications
		{
			// Falls back to the obsolete Sms value while no Notifications value is set, so
			// settings stored under the old Sms key still supply notification text.
			get { return notifications ?? Sms; }
			set { notifications = value; }
		}

		[JsonProperty("Push")]
		public SendWebHookSettings Push { get; set; }

		public decimal? PaymentLimitPercent { get; set; }
		public decimal ChequeSumOnFullPayment { get; set; }
		public int ExchangeRate { get => 1; set { } }

		public override string ToString() => $"{nameof(WhatToPay)}={WhatToPay}";
	}
}
