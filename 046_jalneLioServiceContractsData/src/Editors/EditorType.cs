/*
 * Identifies the kind of editor shown for a setting, from simple value inputs to composite ones
 * such as timetables or coupon series. Values are explicit and are not positions: no member has 5,
 * so HappyHour = 4 is followed by FreeProducts = 6. The data contract serializer writes the member
 * names, so a new member needs a new name and a value not already taken; the highest value now is
 * 42. The trailing comma after OrderTypes is allowed and changes nothing.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.Editors
{
    [DataContract]
    public enum EditorType
    {
        [EnumMember]
        Percentages = 0,
        [EnumMember]
        MoneySum = 1,
        [EnumMember]
        String = 2,
        [EnumMember]
        Wildcard = 3,
        [EnumMember]
        HappyHour = 4,
        /// <summary>
        /// The numbering skips 5 here.
        /// </summary>
        [EnumMember]
        FreeProducts = 6,
        [EnumMember]
        Integer = 7,
        [EnumMember]
        SpecialPrice = 8,
        [EnumMember]
        CheckBox = 9,
        [EnumMember]
        Cheque = 10,
        [EnumMember]
        CompareOperation = 11,
        [EnumMember]
        DeliveryType = 12,
        [EnumMember]
        WildcardTable = 13,
        [EnumMember]
        TextArea = 14,
        [EnumMember]
        GuestCategory = 15,
        [EnumMember]
        GuestCategories = 16,
        [EnumMember]
        WhatToPayChooser = 17,
        [EnumMember]
        WalletSelector = 18,
        [EnumMember]
        StaticReadonlyText = 19,
        [EnumMember]
        AutorechargeBalanceSettings = 20,
        [EnumMember]
        HourEditor = 21,
        [EnumMember]
        OverdraftSettings = 22,
        [EnumMember]
        OrderHistoryPeriodEditor = 23,
        [EnumMember]
        MarketingCampaign = 24,
        [EnumMember]
        ComboEditor = 25,
        [EnumMember]
        CouponSeries = 26,
        [EnumMember]
        NumberConditionType = 27,
        [EnumMember]
        MoneySumWithProgramType = 28,
        [EnumMember]
        PercentIncreaseApplyModeEditor = 29,
        [EnumMember]
        Timetable = 30,
        [EnumMember]
        AffectedGuest = 31,
        [EnumMember]
        DependantTextArea = 32,
        [EnumMember]
        Decimal = 33,
        [EnumMember]
        Button = 34,
        [EnumMember]
        RadioButton = 35,
        [EnumMember]
        Upsale = 36,
        [EnumMember]
        CertificateSeries = 37,
        [EnumMember]
        ShowDialogButton = 38,
        [EnumMember]
        Preview = 39,
        [EnumMember]
        PushSubscriptions = 40,
		[EnumMember]
		GuestRegistrationSource = 41,
        [EnumMember]
        OrderTypes = 42,
    }
}
