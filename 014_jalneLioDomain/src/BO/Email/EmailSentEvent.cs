/*
 * Records the outcome of one email send with its recipient, subject, status and time.
 */
using System;
using Loyalty.Common.Notifications.Email;
using jalneLio.Common;
using jalneLio.Common.Domain.BO.DB;

namespace jalneLio.Domain.BO.Email
{
	//многомерная статистика результата отправки email
	public class EmailSentEvent : BaseEntity
	{
		protected EmailSentEvent() {}
		/// <summary>
		/// A null subject or email is stored as an empty string; Date is stamped from
		/// SystemTime.Now but stays publicly settable.
		/// </summary>
		public EmailSentEvent(string subject, string email, EmailResultStatus status)
		{
			Email = email ?? string.Empty;
			Subject = subject ?? string.Empty;
			Status = status;
			Date = SystemTime.Now;
		}
		
		public virtual DateTime Date { get; set; }
		public virtual string Subject { get; set; }
		public virtual string Email { get; set; }
		public virtual EmailResultStatus Status { get; set; }
	}
}
