namespace jalneLio.Common.Enums
{
    /// <summary>
    /// Kind of a guest transaction on the main server.
    /// </summary>
    public enum TransactionType
    {
        /// <summary>
        /// There are no explicit numbers, so each value is its position in this list. Inserting a
        /// name shifts the number of every later one, wherever numbers are stored or sent.
        /// </summary>
        AbortOrder,
        ActivateCertificate,
        AddingGuestCategory,
        AutomaticWalletRefill,
        BlockCertificate,
        CancelBlockCertificate,
        CancelHoldMoney,
        CancelHoldMoneyFromOrder,
        CancelPayFromCertificate,
        CancelRefillWalletFromOrder,
        CancelTransaction,
        ChangeCertificateDescription,
        ChangeCounterValue,
        CloseOrder,
        CouponActivation,
        CouponDeactivation,
        DeleteCertificate,
        DiscountSum,
        HoldMoney,
        HoldMoneyFromOrder,
        IncreaseSum,
        IssueCertificate,
        ManualCouponActivation,
        MergeWallets,
        OtherBonusMinus,
        OtherBonusPlus,
        PayFromCertificate,
        PayFromWallet,
        RefillWallet,
        RefillWalletFromApi,
        RefillWalletFromOrder,
        Refund,
        RemovingGuestCategory,
        ResetAutomaticRefillWallet,
        ResetBalance,
        ResetOrder,
        ResetRefillWallet,
        SendPush,
        SendSms,
        SendWalletNotification,
        SetCurrentOrderSum,
        WelcomeBonus,
        WithdrawWalletFromApi
    }
}
