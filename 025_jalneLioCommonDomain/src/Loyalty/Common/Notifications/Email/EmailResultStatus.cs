namespace Loyalty.Common.Notifications.Email
{
	/// <summary>
	/// Outcome of sending one e-mail, as recorded by IEmailLogger.
	/// </summary>
	public enum EmailResultStatus
	{
	}
}
