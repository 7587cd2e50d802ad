/*
 * Settings for paying from a balance. They cover day, week and month limits, a product mask that
 * WhatToPay applies, guest verification, an exchange rate and a percentage cap, plus the
 * notification settings they inherit.
 */
using System.Collections.Generic;

namespace LoyaltyProgramEngine.Actions
{
    public interface IPaymentActionSettings : IActionConditionSettings, ISendNotificationSettings
    {
        decimal? DayLimit { get; set; }
        decimal? WeekLimit { get; set; }
        decimal? MonthLimit { get; set; }
        bool AllowMinusBalance { get; set; }
        List<WildcardItem> MaskItems { get; set; }
        WhatToPay WhatToPay { get; set; }
        string ChequeText { get; set; }
        bool NeedVerifyGuest { get; set; }
        int ExchangeRate { get; set; }
        decimal? PaymentLimitPercent { get; set; }
        decimal ChequeSumOnFullPayment { get; set; }
    }
}
