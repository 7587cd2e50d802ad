namespace Quarimex.Pos.Contracts
{
	/// <summary>
	/// Consent of the guest to keep personal data, as the till sends it.
	/// </summary>
	public enum PersonalDataConsentStatus
	{
		NotAvailable = 0,
		Created = 1,
		Revoked = 2
	}
}
