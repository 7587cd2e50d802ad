/*
 * Declares three ways to send email, each in blocking, Task-returning and background forms. Mail
 * goes through Braratro, through an explicit SMTP configuration, or keyed by an organization id.
 */
using System;
using System.Threading.Tasks;
using Loyalty.Common.Notifications.Email;

namespace jalneLio.Common.Domain.DAL
{
	public interface IEmailSender
	{
		void SendByBraratro(IEmailMessage message);
		Task SendByBraratroAsync(IEmailMessage message);
		void SendByBraratroInBackground(IEmailMessage message);

		void Send(IEmailMessage message, ISmtpConfig smtpConfig);
		Task SendAsync(IEmailMessage message, ISmtpConfig smtpConfig);
		void SendInBackground(IEmailMessage message, ISmtpConfig smtpConfig);

		void Send(IEmailMessage message, Guid organizationId);
		Task SendAsync(IEmailMessage message, Guid organizationId);
		void SendInBackground(IEmailMessage message, Guid organizationId);
	}
}
