namespace jalneLio.Common.Enums
{
    /// <summary>
    /// Consent of a guest to keep personal data.
    /// </summary>
    public enum PersonalDataConsentStatus
    {
        NotAvailable = 0,
        Created = 1,
        Revoked = 2,

        // No consent status given yet.
        NotSet = NotAvailable,
        None = NotAvailable
    }
}
