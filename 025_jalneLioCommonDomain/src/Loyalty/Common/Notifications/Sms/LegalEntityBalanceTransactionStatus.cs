namespace Loyalty.Common.Notifications.Sms
{
    /// <summary>
    /// State of a change of a legal entity's notifications balance.
    /// </summary>
    public enum LegalEntityBalanceTransactionStatus : byte
    {
        Approved = 0,
        Confirmed = 1
    }
}
