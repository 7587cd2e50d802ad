namespace LoyaltyProgramEngine.Common
{
    /// <summary>
    /// Other systems read these values, not the constant names, so a value must stay as it is even
    /// when its constant is renamed.
    /// </summary>
    public static class ActionConditionKeyValues
    {
        /// <summary>
        /// Условия не надо локализовать, потому что они используется для взаимодействия между CM, RMS, и Офис
        /// </summary>
        public const string ItemsKey = "Items";

        /// <summary>
        /// OrderHistoryCondition.OperandTypes
        /// </summary>
        public const string OrderSumKey = "OrderSum";

        /// <summary>
        /// OrderHistoryCondition.OperandTypes
        /// </summary>
        public const string OperationKey = "Operation";

        /// <summary>
        /// OrderHistoryCondition.OperandTypes
        /// </summary>
        public const string MultiplicityKey = "Multiplicity";

        /// <summary>
        /// PeedaySinceSpecificDateConditionSettings
        /// </summary>
        public const string DaysBeforeKey = "DaysBefore";

        /// <summary>
        /// PeedaySinceSpecificDateConditionSettings
        /// </summary>
        public const string DaysAfterKey = "DaysAfter";

        /// <summary>
        /// CertificatesPresenceConditionSettings
        /// </summary>
        public const string PresenceTypeKey = "PresenceType";

        /// <summary>
        /// CertificatesPresenceConditionSettings
        /// </summary>
        public const string CertificateSeriesIdsKey = "CertificateSeriesIds";

        /// <summary>
        /// CouponsPresenceConditionSettings
        /// </summary>
        public const string CouponSeriesIdsKey = "CouponSeriesIds";

        /// <summary>
        /// DeliveryDifferenceConditionSettings
        /// </summary>
        public const string DeliveryTypeKey = "DeliveryType";

        /// <summary>
        /// RestrictFieldConditionSettings 
        /// </summary>
        public const string SourceMaskKey = "SourceMask";
        public const string MarketingSourceMaskKey = "MarketingSourceMask";

        /// <summary>
        /// RestrictFieldConditionSettings 
        /// <c>Regions</c> - Область/Край/Регион.
        /// </summary>
        public const string RegionMaskKey = "RegionMask";

        /// <summary>
        /// RestrictFieldConditionSettings 
        /// <c>Streets</c> - Улица/Проспект/Бульвар
        /// </summary>
        public const string StreetMaskKey = "StreetMask";

        /// <summary>
        /// RestrictFieldConditionSettings 
        /// <c>Cities</c> - Город
        /// </summary>
        public const string CityMaskKey = "CityMask";

        /// <summary>
        /// GuestCategoryConditionSettings
        /// </summary>
        public const string GuestCategoryIdsKey = "GuestCategoryIds";

        /// <summary>
        /// TonsOfDaysSinceProductPriceSnapshotIdConditionSettings - класс удалён
        /// </summary>
        public const string NumberOfDaysKey = "NumberOfDays";
        /// <summary>
        /// nameof makes the value equal the constant's own name, so renaming this constant also
        /// changes the key string.
        /// </summary>
        public const string ManualConditionCaptionKey = nameof(ManualConditionCaptionKey);

        /// <summary>
        /// MarketingCampaignConditionSettings
        /// </summary>
        public const string MarketingCampaignIdsKey = "MarketingCampaignIds";

        /// <summary>
        /// VisitsNumberConditionSettings
        /// </summary>
        public const string VisitsNumberKey = "VisitsNumber";
        public const string ConditionTypeKey = "ConditionType";
        public const string PeriodKey = "Period";

        /// <summary>
        /// The value is "PointOfSaleConditionKey", suffix included, since it comes from nameof.
        /// </summary>
        public const string PointOfSaleConditionKey = nameof(PointOfSaleConditionKey);
        
        public const string ItemsCountKey = "ItemsCount";
        public const string ItemsCountConditionTypeKey = "ItemsCountConditionType";
        /// <summary>
        /// The value is "Settings", not the constant name.
        /// </summary>
        public const string SettingsModelKey = "Settings";
        public const string ConsiderAppliedDiscountsKey = "ConsiderAppliedDiscounts";

        /// <summary>
        /// TimetableConditionSettings
        /// </summary>
        public const string ModeModelKey = "Mode";
        /// <summary>
        /// The annual day and month are kept as two keys rather than one date.
        /// </summary>
        public const string DayOfMonthKey = "DayOfMonth";
        public const string AnnuallyDayKey = "AnnuallyDay";
        public const string AnnuallyMonthKey = "AnnuallyMonth";

        /// <summary>
        /// Поля задействованные в разных действиях и условиях
        /// </summary>
        public const string WalletIdKey = "WalletId";
        public const string SumKey = "Sum";
        public const string BonusValueKey = "BonusValue";
        public const string ChequeTextKey = "ChequeText";

        /// <summary>
        /// Действия BASEDISCOUNT_COMBOASSEMBLY_ACTION
        /// </summary>
        public const string MaxSupplementsPerDayKey = "MaxSupplementsPerDay";
        /// <summary>
        /// Shares its name with the AffectedGuest enum, where Guest is 0 and Referrer is 1.
        /// </summary>
        public const string AffectedGuestKey = "AffectedGuest";
        public const string ComboModelKey = "ComboModel";
        /// <summary>
        /// Has no Key suffix. The value "IncludeModifiers" matches the IComboActionSettings
        /// property name.
        /// </summary>
        public const string IncludeModifiers = nameof(IncludeModifiers);

        /// <summary>
        /// FIXEDSUM_ORDERDISCOUNT_ACTION
        /// </summary>
        public const string IncreaseSumKey = "IncreaseSum";

        /// <summary>
        /// FIXEDSUM_SINGLEORDERITEM_ACTION
        /// </summary>
        public const string DiscountSumKey = "DiscountSum";

        /// <summary>
        /// Действия CHANGEBALANCE_ACTION - отмена начислений при возврате - никак не реализовано
        /// </summary>
        public const string ResetBalanceKey = "ResetBalance";

        #region Распределение бонусов по часам

        /// <summary>
        /// Действия ADDMONEYINWALLETFORHOUR_ACTION
        /// </summary>
        public const string HourOfRechargeKey = "HourOfRecharge";

        /// <summary>
        /// Действия HOURCHANGEGUESTGROUP_ACTION
        /// </summary>
        public const string HourOfSetGuestCategory = nameof(HourOfSetGuestCategory);

        /// <summary>
        /// Действия HOURCHANGEGUESTGROUP_ACTION
        /// </summary>
        public const string HourOfRemoveGuestCategory = nameof(HourOfRemoveGuestCategory);

        /// <summary>
        /// Дата когда нужно произвести.
        /// Данное поле имеет смысл применять в ежедневных акциях. В случае, если серверное winserve не будет запущено
        /// И сообщения не будут обработаны. Для корректного учета задан этот параметр
        /// И при формировании акций указывать момент, когда нужно пополнить счет.
        ///      - В случае, если Действие строго ежедневное, то использовать время ДНЯ + 1, время выполнения действия
        /// </summary>
        public const string RetryPeriodKey = "RetryPeriod";

        #endregion

        /// <summary>
        /// The value is "OverdraftSettingsContainer", which differs from the constant name.
        /// </summary>
        public const string OverdraftSettingsKey = "OverdraftSettingsContainer";

        /// <summary>
        /// Each of these values spells the matching IPaymentActionSettings property name, such as
        /// DayLimit or WhatToPay.
        /// </summary>
        public const string DayLimitKey = "DayLimit";
        public const string WeekLimitKey = "WeekLimit";
        public const string MonthLimitKey = "MonthLimit";
        public const string MaskItemsKey = "MaskItems";
        public const string WhatToPayKey = "WhatToPay";
        public const string PaymentLimitPercentKey = "PaymentLimitPercent";
        public const string ChequeSumOnFullPaymentKey = "ChequeSumOnFullPayment";
        public const string AllowMinusBalanceKey = "AllowMinusBalance";

        //Подтверждать списание загруженным смс-кодом, если в заказе есть сущности, требующие верификацию гостя.
        public const string NeedVerifyGuestKey = "NeedVerifyGuest";
        public const string ExchangeRateKey = "ExchangeRate";
        /// <summary>
        /// Same text as OperationCodes.WelcomeBonus, but the two constants live in separate
        /// classes.
        /// </summary>
        public const string WelcomeBonusKey = "WelcomeBonus";
        
        public const string CaptionKey = "Caption";
        /// <summary>
        /// Guest and anonymous cheque texts have separate keys, as IChequeAction has separate guest
        /// and anonymous templates.
        /// </summary>
        public const string GuestChequeTextKey = "GuestChequeText";
        public const string ChequeActionPreviewButtonKey = "ChequeActionPreviewButton";
        public const string PreviewButtonKey = "PreviewButton";
        public const string AnonymousChequeTextKey = "AnonymousChequeText";
        public const string SuggestionKey = "Suggestion";
        public const string CodeKey = "Code";
        public const string SmsKey = "Sms";
        /// <summary>
        /// Comes from nameof, so the value is "SmsTextKey", unlike SmsKey and SmsTtlKey.
        /// </summary>
        public const string SmsTextKey = nameof(SmsTextKey);
        public const string SmsTtlKey = "SmsTtl";
        /// <summary>
        /// Webhook key values say Push, not WebHook: "Push", "PushSubscriptionKey", "PushTextKey"
        /// and "PushTtlKey".
        /// </summary>
        public const string WebHookKey = "Push";
        public const string WebHookSubscriptionIdKey = "PushSubscriptionKey";
        public const string WebHookTextKey = "PushTextKey";
        public const string WebHookTtlKey = "PushTtlKey";
        public const string NotificationsKey = "Notifications";
        /// <summary>
        /// The value is "SendingHour", with no Key suffix.
        /// </summary>
        public const string SendingHour = nameof(SendingHour);
        public const string BonusExpirationPeriodInDaysKey = "BonusExpirationPeriodInDays";
        public const string HourOfResetKey = "HourOfReset";
        /// <summary>
        /// Singular key, distinct from "GuestCategoryIds" used by the guest category condition.
        /// </summary>
        public const string GuestCategoryIdKey = "GuestCategoryId";
        public const string RefillPercentKey = "RefillPercent"; // Не используется

        public const string ProductsFilterKey = "ProductsFilter";

        /// <summary>
        /// The value is "GuestFirstActivityType", the enum's name, not the constant's name.
        /// </summary>
        public const string GuestFirstActivityKey = "GuestFirstActivityType";

        public const string ChequeActionGetChequeModelFieldsKey = "ChequeActionGetChequeModelFields";
        /// <summary>
        /// nameof keeps the Key suffix in this value, while the key above leaves it out.
        /// </summary>
        public const string GetRazorTemplateModelFieldsKey = nameof(GetRazorTemplateModelFieldsKey);

        /// <summary>
        /// Дополнительные условия
        /// </summary>
        public const string IgnoreFreeItems = nameof(IgnoreFreeItems);
        /// <summary>
        /// nameof gives the value "WithdrawOnUse".
        /// </summary>
        public const string WithdrawOnUse = nameof(WithdrawOnUse);
        public const string WithdrawalMultiplier = nameof(WithdrawalMultiplier); //Не реализовано в RMS в настройках акции на кошелёк

        #region OLOLO?

        /// <summary>
        /// Действия BASEDISCOUNT_COMBOASSEMBLY_ACTION - нигде не используется
        /// </summary>
        public const string MarketingCampaignId = nameof(MarketingCampaignId);

        /// <summary>
        /// Условия - какие источники регистрации использовать, список значений через запятую
        /// </summary>
        public const string AcceptedRegistrationSources = nameof(AcceptedRegistrationSources);

        /// <summary>
        /// Условия - типы заказа, используется только в PointOfSaleConditionSettings,
        /// но нигде не используется
        /// </summary>
        public const string OrderTypes = nameof(OrderTypes);

        /// <summary>
        /// Действия BASEDISCOUNT_COMBOASSEMBLY_ACTION - не реализован
        /// </summary>
        public const string OrderTypeNames = nameof(OrderTypeNames);

        /// <summary>
        /// DayIntervalElementUserControl
        /// </summary>
        public const string UiOffsetHours = nameof(UiOffsetHours);

        #endregion

        /// <summary>
        /// Both values come from nameof and equal the constant names.
        /// </summary>
        public const string ShowHelpForLabel = nameof(ShowHelpForLabel);
        public const string AdditionalPriority = nameof(AdditionalPriority);
    }
}
