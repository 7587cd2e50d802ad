namespace Loyalty.Common.Notifications.Email
{
	/// <summary>
	/// An e-mail to send through IEmailSender.
	/// </summary>
	public interface IEmailMessage
	{
	}
}
