namespace Loyalty.Common.Notifications.Email
{
	/// <summary>
	/// The SMTP server settings an e-mail is sent with.
	/// </summary>
	public interface ISmtpConfig
	{
	}
}
