/*
 * Kinds of setting editor, as data-contract members serialized by name; numbers follow declaration
 * order apart from one explicit jump, so inserting a member shifts every later number.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.Editors {
	[DataContract]
	public enum EditorType {
		[EnumMember]
		Percentages,

		[EnumMember]
		MoneySum,

		[EnumMember]
		String,

		[EnumMember]
		Wildcard,

		[EnumMember]
		HappyHour,

		/// <summary>
		/// The explicit 6 leaves 5 unassigned, so HappyHour is 4, FreeProducts is 6, and the
		/// members after it continue at 7, 8 and so on.
		/// </summary>
		[EnumMember]
		FreeProducts = 6,

		[EnumMember]
		Integer,

		[EnumMember]
		SpecialPrice,

		[EnumMember]
		CheckBox,

		[EnumMember]
		Cheque,

		[EnumMember]
		CompareOperation,

		[EnumMember]
		DeliveryType,

		[EnumMember]
		WildcardTable,

		[EnumMember]
		TextArea,

		[EnumMember]
		GuestCategory,

		[EnumMember]
		GuestCategories,

		[EnumMember]
		WhatToPayChooser,

		[EnumMember]
		WalletSelector,

		[EnumMember]
		StaticReadonlyText,

		/// <summary>
		/// This obsolete member keeps its slot at 20, so HourEditor stays at 21 and later values do
		/// not shift; code that uses it still compiles, with a warning.
		/// </summary>
		[EnumMember]
		[Obsolete("Now the set of settings is used instead.")]
		AutorechargeBalanceSettings,

		[EnumMember]
		HourEditor,

		[EnumMember]
		OverdraftSettings,
		
		[EnumMember]
		OrderHistoryPeriodEditor,

		[EnumMember]
		MarketingCampaign,

		[EnumMember]
		ComboEditor,

		[EnumMember]
		CouponSeries,

		[EnumMember]
		NumberConditionType,

		[EnumMember]
		MoneySumWithProgramType,

		[EnumMember]
		PercentIncreaseApplyModeEditor,

		[EnumMember]
		Timetable,

		[EnumMember]
		AffectedGuest,

		[EnumMember]
		DependantTextArea,

		[EnumMember]
		Decimal,

		[EnumMember]
		Button,

		[EnumMember]
		RadioButton,

		[EnumMember]
		Upsale,

		[EnumMember]
		CertificateSeries,

		[EnumMember]
		ShowDialogButton,

		[EnumMember]
		Preview,

		[EnumMember]
		WebHookSubscriptions,

		[EnumMember]
		GuestRegistrationSource,

		[EnumMember]
		OrderTypes,

		[EnumMember]
		NotificationType,

		[EnumMember]
		RetryPeriod,

		[EnumMember]
		UiOffsetHours,

		[EnumMember]
		HourOfRecharge,

		/// <summary>
		/// This is the last member, at 47 when counting on from FreeProducts = 6.
		/// </summary>
		[EnumMember]
		WebHookSubscriptionsWithBatchSending
	}
}
